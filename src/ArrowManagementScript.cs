/*
 * Moves a fired projectile sideways and applies its hit damage. Start finds the GameManager on the
 * parent object, which is where PlayerMangament places arrows, then starts MoveArrow with the
 * direction the shooter set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowManagementScript : MonoBehaviour
{
    private GameManager _gameManager;
    private Animator _animator;
    public string whereIsGoing;

    // Start is called before the first frame update
    void Start()
    {
        _gameManager = transform.parent.GetComponent<GameManager>();
        _animator = transform.GetComponent<Animator>();
        // Start runs after Instantiate returns, so whereIsGoing already holds the shooter's value.
        StartCoroutine(MoveArrow(whereIsGoing));
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "Heros")
        {
            _gameManager.UpdateHeroLife(-10);
            Destroy(gameObject);
        }

        if (collision.name == "Heros_2")
        {
            _gameManager.UpdateBossLife(-10);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Loops until the arrow is destroyed; an unmatched direction string leaves the arrow where it
    /// is.
    /// </summary>
    public IEnumerator MoveArrow(string direction)
    {
        while(true)
        {
            yield return new WaitForSeconds(0.02f);
            if (direction == "IsGoingLeft")
            {
                transform.position += new Vector3(-100.00f, 0.00f) * Time.deltaTime;
            }
            if (direction == "IsGoingRight")
            {
                transform.position += new Vector3(100.00f, 0.00f) * Time.deltaTime;
            }
        }
    }
}
