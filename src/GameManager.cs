/*
 * Holds the match state: two life sliders, win banners, the end button and the collectible spawn
 * flag. PlayerMangament and ArrowManagementScript change lives through UpdateHeroLife and
 * UpdateBossLife, and TestBehavior reads boss life to pick its phase. Update turns a zero life
 * into a win screen and sets GameEnd, which halts player input.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Slider _bossLife;
    public Slider _heroLife;
    public GameObject _plateformeObject;
    public Image redWin;
    public Image blueWin;
    public Button endbutton;
    public bool GameEnd;
    public string pelucheSpawned;

    // Start is called before the first frame update
    void Start()
    {
        pelucheSpawned = "Non";
        _bossLife.value = 100.00f;
        _heroLife.value = 100.00f;
        GameEnd = false;

    }

    // Update is called once per frame
    void Update()
    {

        // Boss life is checked first, so red wins if both lives reach zero in one frame; every
        // shown change is a step of 10 from 100, so a life can land on 0 exactly.
        if (_bossLife.value == 0f)
        {
            redWin.GetComponent<Image>().enabled=true;
            GameEnd = true;

            //Affichage bouton de fin 
            endbutton.GetComponent<Image>().enabled = true;
            endbutton.transform.GetChild(0).GetComponent<Text>().enabled = true;
        }
        else if (_heroLife.value == 0f)
        {
            blueWin.GetComponent<Image>().enabled = true;
            GameEnd = true;

            //Affichage bouton de fin 
            endbutton.GetComponent<Image>().enabled = true;
            endbutton.transform.GetChild(0).GetComponent<Text>().enabled = true;
        }


        //SPAWN PELUCHE AU HASARD
        if (pelucheSpawned == "Non")
        {
            int number_platformsPlayer = 0;
            // Random.Range with ints excludes the upper bound, so one of platform children 0 to 3
            // is picked.
            int value_range = Random.Range(0, 4);

            //Spawning peluche
            _plateformeObject.transform.GetChild(value_range).GetChild(number_platformsPlayer).GetComponent<SpriteRenderer>().enabled = true;
            _plateformeObject.transform.GetChild(value_range).GetChild(number_platformsPlayer).GetComponent<PolygonCollider2D>().enabled = true;
            
            // Stays Oui until a player picks the item up and PlayerMangament writes Non, so a new
            // item appears on the next frame.
            pelucheSpawned = "Oui";
        }
    }

    public void UpdateBossLife(int lifePointToUpdate)
    {
        _bossLife.value += lifePointToUpdate;
        if(_bossLife.value > 100.00f)
        {
            _bossLife.value = 100.00f;
        }
    }

    public void UpdateHeroLife(int lifePointToUpdate)
    {
        _heroLife.value += lifePointToUpdate;
        if (_heroLife.value > 100.00f)
        {
            _heroLife.value = 100.00f;
        }
    }

    public float GetBossLife()
    {
        return _bossLife.value;
    }
    public void EndGame()
    {
        Application.Quit();
    }
}
