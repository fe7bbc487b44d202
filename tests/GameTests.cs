/*
 * Drives the game through Program's Open, Click and Move, exactly as typed commands do, and checks
 * the returned screen text against the scene's objects. Each test enters Gameplay through the menu
 * button. It then steps 0.02 s frames with set axes and reads positions, animator flags, sound
 * plays, score and life. Because orcs spawn at random heights and slashes land at varying frames,
 * the assertions use ranges and counts rather than exact values.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, run one test at a time: the tests share the engine's static state.
public class GameTests
{
    static Orc[] Orcs() => UnityEngine.Object.FindObjectsOfType<Orc>();

    /// <summary>
    /// Open loads the menu and Click presses its button, so a test starts in Gameplay after one
    /// frame of the new scene.
    /// </summary>
    static void Start()
    {
        Program.Open();
        Program.Click();
    }

    // Steps frames until done; gives the orcs and score before the last frame and the screen after.
    static (Orc[] orcs, int score, string screen) StepUntil(Func<bool> done)
    {
        (Orc[], int, string) last = default;
        // At most 6000 frames, which is 120 s of game time. The orcs and score are read before
        // each frame and the screen after it. If done is already true, the default tuple comes
        // back.
        for (int i = 0; i < 6000 && !done(); i++)
            last = (Orcs(), GameController.instance.score, Program.Move(0, 0, 0.02));
        return last;
    }

    [Fact]
    public void TheMenuButtonStartsAGame()
    {
        Assert.Equal("Menu", Program.Open());
        Assert.StartsWith("Gameplay | Score: 0 | Life: 100 |", Program.Click());
    }

    [Fact]
    public void TheHeroRunsWithTheAxesInsideTheBoundsAndTheCameraFollowsIt()
    {
        Start();
        var hero = Hero.instance.transform;
        var animator = Hero.instance.GetComponent<Animator>();
        Program.Move(-1, 1, 1);
        // The asserted position means 1.8 units per second on each axis; a negative localScale.x
        // mirrors the hero to face left.
        Assert.Equal((-1.8, 1.8, -2.67f, true), (Math.Round(hero.position.x, 1), Math.Round(hero.position.y, 1), hero.localScale.x, animator.bools["Running"]));
        Program.Move(0, 0, 0.1);
        Assert.Equal((-2.67f, false), (hero.localScale.x, animator.bools["Running"]));
        Program.Move(1, 1, 7.5);
        // Without the wall, y would reach 1.8 + 7.5 × 1.8 = 15.3, so 15 shows the clamp.
        Assert.Equal((2.67f, 15f), (hero.localScale.x, hero.position.y));
        Program.Move(0, 0, 1);
        Assert.Equal((2.67f, new Vector3(hero.position.x, 15, -10)), (hero.localScale.x, Camera.main.transform.position));
        Program.Move(1, 0, 10);
        Assert.Equal(29, hero.position.x);
    }

    [Fact]
    public void EveryIntervalAWaveOfFourOrcsSpawnsBesideTheHeroInsideTheBounds()
    {
        Start();
        Assert.EndsWith("orcs 0", Program.Move(0, 0, 1.9));
        Program.Move(0, 0, 0.12);
        Assert.Equal(new[] { -10f, -10f, 10f, 10f }, Orcs().Select(orc => MathF.Round(orc.transform.position.x)).Order());
        // After 11 s the hero is near x = 19.8 and y = 15. A spawn at hero.x + 10 would pass 29,
        // so those orcs are clamped to 29.
        Program.Move(1, 1, 11);
        Program.Move(0, 0, 0.1);
        int count = Orcs().Length;
        // Except compares references, so wave holds only the orcs of the new wave.
        var before = StepUntil(() => Orcs().Length > count).orcs;
        var wave = Orcs().Except(before).Select(orc => orc.transform.position).ToArray();
        float x = Hero.instance.transform.position.x - 10;
        Assert.Equal(new[] { x, x, 29, 29 }, wave.Select(position => position.x).Order());
        Assert.All(wave, position => Assert.InRange(position.y, 10, 15));
    }

    [Fact]
    public void OrcsMoveTowardTheHeroAtTheirSpeedAndFaceIt()
    {
        Start();
        Program.Move(0, 0, 2.1);
        var orcs = Orcs();
        var before = orcs.Select(orc => orc.transform.position).ToArray();
        Program.Move(0, 0, 1);
        for (int i = 0; i < orcs.Length; i++)
        {
            Vector3 from = before[i], to = orcs[i].transform.position;
            // The hero stays at the origin, so each orc's distance to it shrinks by 0.8 in one
            // second.
            Assert.Equal(Math.Sqrt(from.x * from.x + from.y * from.y) - 0.8, Math.Sqrt(to.x * to.x + to.y * to.y), 0.01);
            Assert.Equal(to.x < 0 ? 4.12f : -4.12f, orcs[i].transform.localScale.x);
        }
    }

    [Fact]
    public void TheHeroSlashesAboutEveryTwoSecondsAndEachOrcItReachesScores()
    {
        Start();
        var sound = Hero.instance.GetComponent<AudioSource>();
        Program.Move(0, 0, 1.9);
        Assert.Equal(0, sound.plays);
        // After 1.9 s there is no slash sound yet. By 2.4 s there is exactly one slash.
        Program.Move(1, 0, 0.5); // off the middle, so mirrored orcs don't arrive together
        Assert.Equal(("Attack", 1), (Hero.instance.GetComponent<Animator>().state, sound.plays));
        var (orcs, _, screen) = StepUntil(() => GameController.instance.score > 0);
        int score = GameController.instance.score;
        // An orc destroyed in the scoring frame equals null, so at least one such orc exists per
        // point scored.
        Assert.True(orcs.Count(orc => orc == null) >= score);
        Assert.Contains($"Score: {score} |", screen);
    }

    [Fact]
    public void EachOrcTouchCostsTenLifeAndTheTenthEndsTheGame()
    {
        Start();
        var (orcs, score, screen) = StepUntil(() => Hero.instance.life < 100);
        // Each touch destroys its orc; a slash may destroy more in that frame.
        int life = Hero.instance.life, destroyed = orcs.Count(orc => orc == null);
        // Each destroyed orc costs at most 10 life. Orcs killed by the slash in that frame, which
        // is the score gain, cost nothing, and that gives the upper bound.
        Assert.InRange(life, 100 - 10 * destroyed, 100 - 10 * (destroyed - GameController.instance.score + score));
        Assert.Contains($"Life: {life} |", screen);
        (_, score, screen) = StepUntil(() => Hero.instance.life <= 0);
        // The scene load waits for the next frame, so the frame that ends life still shows
        // Gameplay.
        Assert.StartsWith("Gameplay", screen);
        screen = Program.Move(0, 0, 0.02);
        Assert.StartsWith("Gameover | Enemies Killed ", screen);
        // Index 26 skips "Gameover | Enemies Killed ", so the rest is the kill count, which lies
        // between the two read scores.
        Assert.InRange(int.Parse(screen[26..]), score, GameController.instance.score);
    }

    [Fact]
    public void TheGameoverButtonLeadsToTheMenuAndANewGame()
    {
        Start();
        Assert.StartsWith("Gameover", Program.Move(0, 0, 120));
        Assert.Equal("Menu", Program.Click());
        Assert.StartsWith("Gameplay | Score: 0 | Life: 100 | hero (0.00, 0.00)", Program.Click());
    }
}
