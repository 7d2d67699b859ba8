using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scenes frame by frame, with the keys held as a player holds them.</summary>
public class GameTests
{
    private readonly StringWriter _log = new StringWriter();

    public GameTests()
    {
        Console.SetOut(_log);
        Game.Start();
    }

    private static GameManager Manager => GameObject.Find("GameManager").GetComponent<GameManager>();
    private static Transform Of(string name) => GameObject.Find(name).transform;
    private static Animator AnimatorOf(string name) => GameObject.Find(name).GetComponent<Animator>();

    private static void Play(int frames, params KeyCode[] keys)
    {
        for (var i = 0; i < frames; i++)
        {
            Engine.Frame(keys);
        }
    }

    private static void Fight()
    {
        Game.Click("Play");
        Play(1);
    }

    [Fact]
    public void PlayLoadsFightNextToTheMenu()
    {
        Assert.Null(GameObject.Find("GameManager"));
        Game.Click("Play");
        Assert.NotNull(GameObject.Find("GameManager"));
        Assert.NotNull(GameObject.Find("Quit"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Game.Click("Quit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void RoundStartsWithBothBarsFull()
    {
        Fight();
        Assert.Equal(100, Manager._heroLife.value);
        Assert.Equal(100, Manager._bossLife.value);
        Manager.UpdateHeroLife(-30);
        Manager.UpdateBossLife(-20);
        Assert.Equal(70, Manager._heroLife.value);
        Assert.Equal(80, Manager._bossLife.value);
    }

    [Fact]
    public void PlushHealsThePlayerWhoWalksIntoIt()
    {
        // With this seed the plushes shown are Peluche2 (-2, on the hero's side), then Peluche3 (2).
        UnityEngine.Random.InitState(3);
        Fight();
        Manager._heroLife.value = Manager._bossLife.value = 70;
        Assert.True(Of("Peluche2").GetComponent<SpriteRenderer>().enabled);
        Play(100, KeyCode.D);
        Assert.Equal(80, Manager._heroLife.value);
        Assert.False(Of("Peluche2").GetComponent<PolygonCollider2D>().enabled);
        Assert.True(Of("Peluche3").GetComponent<PolygonCollider2D>().enabled);
        Play(100, KeyCode.LeftArrow);
        Assert.Equal(80, Manager._bossLife.value);
        Assert.False(Of("Peluche3").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void RunMovesOneUnitASecondAndTurns()
    {
        Fight();
        Play(50, KeyCode.D, KeyCode.LeftArrow);
        Assert.Equal(-3, Of("Heros").position.x, 2);
        Assert.Equal(3, Of("Heros_2").position.x, 2);
        Assert.Equal("Run", AnimatorOf("Heros").state);
        Assert.Equal(0, Of("Heros").rotation.y);
        Assert.Equal(180, Of("Heros_2").rotation.y);
        Play(1);
        Assert.Equal("Idle", AnimatorOf("Heros").state);
        Assert.Equal("Idle", AnimatorOf("Heros_2").state);
        Play(1, KeyCode.RightArrow);
        Assert.Equal(Quaternion.identity, Of("Heros_2").rotation);
    }

    [Fact]
    public void JumpLiftsThePlayer()
    {
        Fight();
        AnimatorOf("Heros").SetBool("IsJump", true);
        Play(1, KeyCode.Z);
        Assert.Equal("Jump", AnimatorOf("Heros").state);
        Assert.Equal(-0.8, Of("Heros").position.y, 1);
        Play(2);
        Play(1, KeyCode.Z);
        Assert.True(Of("Heros").position.y > 0);
        Play(15);
        Assert.Equal("Idle", AnimatorOf("Heros").state);
        Assert.False(AnimatorOf("Heros").GetBool("IsJump"));
    }

    [Fact]
    public void DashMovesThreeUnitsTheWayThePlayerFaces()
    {
        Fight();
        Play(1, KeyCode.LeftShift, KeyCode.Keypad9);
        Assert.Equal(-1, Of("Heros").position.x, 2);
        Assert.Equal(1, Of("Heros_2").position.x, 2);
    }

    [Fact]
    public void ArrowFliesAndCostsTheBarOfThePlayerItTouches()
    {
        Fight();
        Play(1, KeyCode.E, KeyCode.KeypadPlus);
        var arrow = Of("Arrow(Clone)");
        Assert.Same(Manager.transform, arrow.parent);
        Assert.Equal(-2, arrow.position.x, 2);
        Assert.True(AnimatorOf("Heros").GetBool("IsAttackDistant"));
        Assert.Equal("DistantAttack", AnimatorOf("Heros_2").state);
        Play(5);
        Assert.Equal(90, Manager._heroLife.value);
        Assert.Equal(90, Manager._bossLife.value);
        Assert.Null(GameObject.Find("Arrow(Clone)"));
    }

    [Fact]
    public void MeleeCostsTheOpponentWhoComesIntoContact()
    {
        Fight();
        Play(1, KeyCode.LeftShift, KeyCode.Keypad9);
        Play(45, KeyCode.LeftArrow);
        Play(1, KeyCode.A);
        Assert.True(AnimatorOf("Heros").GetBool("IsAttackMelee"));
        Assert.Equal("MeleeAttack", AnimatorOf("Heros").state);
        Play(10, KeyCode.LeftArrow);
        Assert.Equal(90, Manager._bossLife.value);
        Assert.Equal(100, Manager._heroLife.value);
    }

    [Fact]
    public void EmptyBarEndsTheRound()
    {
        Fight();
        Manager.UpdateHeroLife(-100);
        Play(1);
        Assert.True(Manager.blueWin.enabled);
        Assert.False(Manager.redWin.enabled);
        Assert.True(Manager.endbutton.GetComponent<Image>().enabled);
        Assert.True(Of("EndText").GetComponent<Text>().enabled);
        Play(20, KeyCode.D);
        Assert.Equal(-4, Of("Heros").position.x, 2);
        Game.Click("End");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void BossPhaseOnePlaysTheSprayQueue()
    {
        Fight();
        var spray = Of("WaterSpray(Clone)");
        Assert.Same(Manager.transform, spray.parent);
        Assert.Equal((5f, -1f, 1f), (spray.position.x, spray.position.y, spray.position.z));
        var animator = spray.GetChild(0).GetComponent<Animator>();
        var played = new List<string>();
        var last = animator.state;
        for (var i = 0; i < 400 && GameObject.Find("WaterSpray(Clone)")?.transform == spray; i++)
        {
            Play(1);
            if (last == "Wait" && animator.state != "Wait")
            {
                played.Add(animator.state);
                Assert.True(animator.GetBool("IsAttacking"));
            }
            Assert.True(animator.state != "Wait" || !animator.GetBool("IsAttacking"));
            last = animator.state;
        }
        Assert.Equal(new[] { "SpawningFromBottom", "SpawningFromHigh", "SpawningFromBottom", "SpawningFromHigh", "SpawningFromBottom", "SpawningFromBottom" }, played);
        Play(1);
        Assert.NotSame(spray, Of("WaterSpray(Clone)"));
        Play(1, KeyCode.RightArrow);
        Assert.Contains("AIE", _log.ToString());
    }

    [Fact]
    public void BossPhaseTwoCyclesTissueAttacks()
    {
        Fight();
        Play(10);
        Manager.UpdateBossLife(-40);
        var heights = new List<double>();
        for (var i = 0; i < 600 && heights.Count < 3; i++)
        {
            Play(1);
            var tissues = Engine.Live().Where(obj => obj.name == "AttackTissu(Clone)").ToList();
            Assert.True(tissues.Count <= 1);
            if (tissues.Count == 1 && heights.LastOrDefault() != Math.Round(tissues[0].transform.position.y, 2))
            {
                heights.Add(Math.Round(tissues[0].transform.position.y, 2));
            }
        }
        Assert.Equal(new[] { -2.6, -0.1, 2.3 }, heights);
        Assert.Equal(5, Engine.Live().Count(obj => obj.name == "PlateformPhase2(Clone)"));
        Assert.Null(GameObject.Find("WaterSpray(Clone)"));
    }

    [Fact]
    public void BarsAreCappedAt100AndHeldAt0()
    {
        Fight();
        Manager.UpdateHeroLife(10);
        Manager.UpdateBossLife(-150);
        Assert.Equal(100, Manager._heroLife.value);
        Assert.Equal(0, Manager._bossLife.value);
    }

    [Fact]
    public void ThirdJumpIsRefusedUntilLanding()
    {
        Fight();
        Play(1, KeyCode.UpArrow);
        Play(15);
        var before = Of("Heros_2").position.y;
        Play(1, KeyCode.UpArrow);
        Assert.True(Of("Heros_2").position.y > before + 1);
        Play(15);
        Play(1, KeyCode.UpArrow);
        Assert.NotEqual("Jump", AnimatorOf("Heros_2").state);
        Play(100);
        Assert.Equal(-2, Of("Heros_2").position.y, 2);
        Play(1, KeyCode.UpArrow);
        Assert.Equal("Jump", AnimatorOf("Heros_2").state);
    }

    [Fact]
    public void DashIsRefusedByANearWall()
    {
        Fight();
        Play(1, KeyCode.Q);
        Play(1, KeyCode.LeftShift);
        Play(3, KeyCode.Q);
        var before = Of("Heros").position.x;
        Play(1, KeyCode.LeftShift);
        Assert.Equal(before, Of("Heros").position.x);
        Assert.Contains("You can't dash", _log.ToString());
    }

    [Fact]
    public void AttackerIsHeldUntilItsStateEnds()
    {
        Fight();
        Play(1, KeyCode.E, KeyCode.Keypad0);
        Play(15, KeyCode.D, KeyCode.LeftArrow);
        Assert.Equal(-4, Of("Heros").position.x, 2);
        Assert.Equal(4, Of("Heros_2").position.x, 2);
        Play(20, KeyCode.D, KeyCode.LeftArrow);
        Assert.False(AnimatorOf("Heros").GetBool("IsAttackDistant"));
        Assert.False(AnimatorOf("Heros_2").GetBool("IsAttackMelee"));
        Assert.True(Of("Heros").position.x > -4);
        Assert.True(Of("Heros_2").position.x < 4);
    }

    [Fact]
    public void BossTouchedDuringAnAttackCostsTheBossBar()
    {
        Fight();
        Play(200, KeyCode.RightArrow);
        Play(1, KeyCode.UpArrow);
        Play(1, KeyCode.Keypad0);
        Play(30);
        Assert.Equal(90, Manager._bossLife.value);
    }

    [Fact]
    public void RedWinDecidesADoubleKnockout()
    {
        Fight();
        Manager.UpdateHeroLife(-100);
        Manager.UpdateBossLife(-100);
        Play(1);
        Assert.True(Manager.redWin.enabled);
        Assert.False(Manager.blueWin.enabled);
    }
}
