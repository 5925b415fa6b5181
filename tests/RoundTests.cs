// Game scene, the flight itself.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks the round in the game scene from start to finish. Each test builds a round through the
/// World helpers: Round gives the countdown, and Flying gives a plane that already answers the
/// steering keys. Each test then runs the scene for a set time with Run, RunUntil or Host.Step and
/// checks the GameManager, Health, the fuel slider and the saved data. Place puts pickups and
/// hazards a few units from the plane, so the collision happens within a second or two. Input comes
/// from key holds and from Press on button handlers.
/// </summary>
public class RoundTests : World
{
    /// <summary>
    /// Returns the active objects whose names start with the prefix, so a prefix also matches
    /// suffixed clone names. Pooled copies that are parked inactive are left out, which is why a
    /// hazard drops off this list once it returns to its pool.
    /// </summary>
    static GameObject[] Active(string prefix) => Host.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix)).ToArray();

    [Fact]
    public void RoundStart_CountdownOnHardThenControlAndBoostersUsedUp()
    {
        // Hard mode with two doubler boosters and one charging booster in the save. Once control
        // starts, each count goes down by one.
        GameManager game = Round(hard: true, data: d => { d.DoublerBoost = 2; d.chargingBoost = 1; });
        Assert.NotNull(Player);
        // On hard the first countdown image shows by 2 s and the second by 3.2 s. The round
        // already runs at time scale 1.3 while steering is still off.
        Run(2);
        Assert.True(Shown(game.startImage[0]));
        Run(1.2f);
        Assert.True(Shown(game.startImage[1]));
        Assert.Equal(1.3f, Time.timeScale);
        Assert.False(game.playerControl.activeControl);
        // By about 4.2 s the countdown image is gone, and steering, boost and crate use are all
        // enabled at the same moment.
        Run(1);
        Assert.False(Shown(game.startImage[1]));
        Assert.True(game.playerControl.activeControl && game.boastManager.boastEnable && game.crateManager.ableToUse);
        Assert.True(Shown(game.rubyBoost) && Shown(game.chargingBoost));
        Assert.Equal(3, game.boastManager.chargingBoostValue);
        Run(1);
        // One second after control starts, the save has spent one of each booster: doubler 2 → 1
        // and charging 1 → 0.
        Assert.Equal(new[] { 1, 0 }, new[] { Saved().DoublerBoost, Saved().chargingBoost });
        Assert.InRange(game.levelTimer, 5, 8);
        // Reading the propeller's z angle 0.1 s apart shows that it keeps turning while the plane
        // flies.
        Transform propeller = Find<Propeller>().transform;
        float angle = propeller.localEulerAngles.z;
        Run(0.1f);
        Assert.NotEqual(angle, propeller.localEulerAngles.z);
    }

    [Fact]
    public void Round_Tutorial_GivesNoControlAfterTheCountdown()
    {
        GameManager game = Round(tutorial: true);
        Run(6);
        // Six seconds cover the whole countdown, yet a tutorial round still leaves steering off.
        Assert.False(game.playerControl.activeControl);
    }

    [Fact]
    public void Steering_KeysAndButtonsTurnTheFlyingPlaneWithinItsLimits()
    {
        GameManager game = Flying();
        Transform plane = Player.transform;
        float z = plane.position.z;
        // Holding right for 1.5 s settles the yaw at forward.x ≈ 0.5. Because forward.x is the
        // sine of the yaw, that is about 30°. The plane must also drift right and cover more than
        // 60 units along z.
        Host.HoldKey(KeyCode.RightArrow, true);
        Run(1.5f);
        Host.HoldKey(KeyCode.RightArrow, false);
        Assert.InRange(plane.forward.x, 0.45f, 0.55f);
        Assert.True(plane.position.x > 5);
        Assert.True(plane.position.z > z + 60);
        // After a jump far ahead, a single step shows x held at exactly 35, the side limit. With
        // the key released, the nose then returns to straight ahead.
        MoveTo(plane.position.z, 500);
        Host.Step();
        Assert.Equal(35, plane.position.x);
        Run(1.5f);
        Assert.InRange(plane.forward.x, -0.02f, 0.02f);

        // The on-screen buttons must give the same 30° left turn and the same return to straight
        // as the arrow keys.
        PlayerControlButton buttons = Find<PlayerControlButton>();
        Press(buttons.TurnLeft);
        Run(1.5f);
        Assert.InRange(plane.forward.x, -0.55f, -0.45f);
        Press(buttons.TurnStraight);
        Run(1.5f);
        Assert.InRange(plane.forward.x, -0.02f, 0.02f);

        // Right is pressed while left is still held, and then left is released. Releasing left
        // must not cancel the right key that is still down, so the plane ends up turning right.
        Host.HoldKey(KeyCode.LeftArrow, true);
        Run(0.5f);
        Host.HoldKey(KeyCode.RightArrow, true);
        Host.Step();
        Host.HoldKey(KeyCode.LeftArrow, false);
        Run(1.5f);
        Host.HoldKey(KeyCode.RightArrow, false);
        Assert.InRange(plane.forward.x, 0.45f, 0.55f);

        // After its height is set to 20, the tagged model pitches nose-up within a second, with
        // forward.y above 0.2.
        Transform model = GameObject.FindWithTag("PlayerModel").transform;
        plane.position = new Vector3(0, 20, plane.position.z);
        Run(1);
        Assert.True(model.forward.y > 0.2f);
    }

    [Fact]
    public void Steering_SpecialCharacterRollsWithTheKeys()
    {
        // Character 11 rolls the pilot object as well as yawing it. The dot product is compared in
        // absolute value because q and −q are the same rotation.
        Flying(d => d.characterSelection = 11);
        Transform pilot = Find<RotationZ>().transform;
        Host.HoldKey(KeyCode.LeftArrow, true);
        Run(1);
        Assert.True(Mathf.Abs(Quaternion.Dot(Quaternion.Euler(0, -55, 30), pilot.rotation)) > 0.999f);
    }

    [Fact]
    public void Spawning_ZonesPutTheLevelsHazardsAheadAndTheyReturnToThePools()
    {
        GameManager game = Flying();
        Assert.True(Find<RockAndSeagullSwitch>().obstacleSwitch);
        // Hazards appear within 5 s. At least one flock is among them, all sit 100–400 units ahead
        // of the plane, and rubies spawn alongside.
        Assert.True(RunUntil(() => Active("BRock").Length > 0, 5));
        float z = Player.transform.position.z;
        GameObject[] hazards = Active("BRock").Concat(Active("Seagull")).ToArray();
        Assert.Contains(hazards, h => h.name.StartsWith("Seagull"));
        Assert.All(hazards, h => Assert.InRange(h.transform.position.z, z + 100, z + 400));
        Assert.NotEmpty(Active("Ruby"));

        // With spawning off, a jump of 1000 units must send back every hazard seen earlier: each
        // is inactive and parented under the ObjectPool-tagged transform.
        game.obstacleSpawn = false;
        MoveTo(z + 1000);
        Run(0.5f);
        Assert.All(hazards, h => Assert.False(h.activeSelf));
        Assert.All(hazards, h => Assert.Same(GameObject.FindWithTag("ObjectPool").transform, h.transform.parent));
    }

    [Fact]
    public void Spawning_MountainsTornadoesFlocksAndFireballsGoBackToThePools()
    {
        Flying();
        // The mountain, tornado and flock are placed at negative offsets. The fireball is set 200
        // ahead and 50 up, pitched 60° so it falls. Within 2.1 s all four must be deactivated, and
        // the fireball leaves an explosion clone.
        GameObject[] hazards = { Place("Mountain1", -40, true), Place("Tornado", -30, true), Place("Seagulls", -30, true), Place("Fireball", 200, true) };
        hazards[3].transform.position = new Vector3(0, 50, Player.transform.position.z + 200);
        hazards[3].transform.rotation = Quaternion.Euler(60, 180, 0);
        Run(2.1f);
        Assert.All(hazards, h => Assert.False(h.activeSelf, h.name));
        Assert.NotNull(Obj("Explosion(Clone)"));
    }

    [Fact]
    public void Damage_ObstacleCostsItsDamageShakesBlinksAndTheLabelFollows()
    {
        GameManager game = Flying();
        Transform rig = Find<CameraShake>().transform;
        Image fill = game.healthSlider.GetComponentInChildren<Image>();
        // A DRock1 placed 15 ahead takes 15 health (100 → 85). It also shakes the camera rig, logs
        // a vibration and moves the player to layer 12.
        Place("DRock1", 15, obstacle: true);
        Assert.True(RunUntil(() => game.hitPoint == 1, 1));
        Assert.Equal(85, Health.m_CurrentHealth);
        Assert.NotEqual(Vector3.zero, rig.localPosition);
        Assert.Contains("Vibrate", Log.ToString());
        Assert.Equal(12, Player.layer);
        // A second rock within the next second does not count: hitPoint stays 1. The label reads
        // 85, and the fill colour is the lerp at 85/100 = 0.85.
        Place("DRock1", 10, obstacle: true);
        Run(1);
        Assert.Equal(1, game.hitPoint);
        Assert.Equal("Health: 85", Find<HealthPoint>().GetComponent<Text>().text);
        Assert.Equal(Color.Lerp(Health.m_ZeroHealthColor, Health.m_FullHealthColor, 0.85f), fill.color);
        // About 2.5 s after the hit, the player is back on layer 11.
        Run(1.5f);
        Assert.Equal(11, Player.layer);
    }

    [Fact]
    public void Damage_UnlistedObstacleCostsTheDefault()
    {
        GameManager game = Flying();
        // An Obstacle-tagged object whose name is on no damage list costs m_DefaultDamageValue.
        // Its 6×20×6 box sits 15 units straight ahead, so the plane flies into it.
        var rock = new GameObject("Iceberg") { tag = "Obstacle" };
        rock.AddComponent<BoxCollider>().size = new Vector3(6, 20, 6);
        rock.transform.position = Player.transform.position + new Vector3(0, 0, 15);
        Assert.True(RunUntil(() => game.hitPoint == 1, 1));
        Assert.Equal(100 - Health.m_DefaultDamageValue, Health.m_CurrentHealth);
    }

    [Fact]
    public void Damage_Below60And30_WarnsWithSoundSmokeAndColour()
    {
        // A 45-point hit leaves 55, below 60. That plays the warning clip, drops the engine pitch
        // to 0.9, starts the second particle system as smoke and turns the fill nearly blue-free.
        GameManager game = Flying();
        AudioManager audio = game.audioManager;
        ParticleSystem smoke = Player.GetComponentsInChildren<ParticleSystem>()[1];
        Health.TakeDamage(45);
        Run(1);
        Assert.True(audio.m_WarningAudio.isPlaying);
        Assert.Same(audio.m_PlayerWarningClip, audio.m_WarningAudio.clip);
        Assert.Equal(0.9f, audio.m_EngineSoundPitch);
        Assert.True(smoke.isPlaying);
        Assert.True(game.healthSlider.GetComponentInChildren<Image>().color.b < 0.1f);
        Run(2);
        // Another 30 leaves 25, below 30. This lowers the pitch to 0.8 and makes the smoke bigger,
        // with a start size of 1.
        Health.TakeDamage(30);
        Assert.Equal(0.8f, audio.m_EngineSoundPitch);
        Assert.Equal(1, smoke.main.startSize.constant);
    }

    [Fact]
    public void Damage_AtZero_ExplodesAndShowsTheResults()
    {
        GameManager game = Flying();
        // A 100-point hit sets isDead at once. On the next step the particle system at index 8
        // plays and the model is hidden. Within 2 s the results canvas replaces the main one and
        // StopGame is logged.
        Health.TakeDamage(100);
        Assert.True(game.isDead);
        Host.Step();
        Assert.True(Player.GetComponentsInChildren<ParticleSystem>()[8].isPlaying);
        Assert.False(Shown(GameObject.FindWithTag("PlayerModel") ?? Health.playerModel));
        Run(2);
        Assert.True(Shown(game.deadCanvas));
        Assert.False(Shown(game.mainCanvas));
        Assert.Contains("StopGame", Log.ToString());
    }

    [Fact]
    public void Damage_BossFireballAndTornadoHitToo()
    {
        GameManager game = Flying();
        // A boss instance 20 ahead costs m_BossDamageValue. Each 2.5 s wait lets the previous
        // hit's layer change end before the next hazard arrives.
        Object.Instantiate(game.bossManager.bossList[0], Player.transform.position + new Vector3(0, 0, 20), Quaternion.identity);
        Assert.True(RunUntil(() => game.hitPoint == 1, 1));
        Assert.Equal(100 - Health.m_BossDamageValue, Health.m_CurrentHealth);
        Run(2.5f);
        GameObject fireball = Place("Fireball", 20, obstacle: true);
        fireball.transform.position = Player.transform.position + new Vector3(0, 0, 20);
        Assert.True(RunUntil(() => game.hitPoint == 2, 3));
        // The fireball's own damage field is added to the boss damage, so health is 100 − boss −
        // fireball.
        Assert.Equal(100 - Health.m_BossDamageValue - fireball.GetComponent<DropFireball>().damage, Health.m_CurrentHealth);
        Run(2.5f);
        // A tornado ends the round from whatever health is left.
        Place("Tornado", 20, obstacle: true);
        Assert.True(RunUntil(() => game.isDead, 2));
        Assert.True(RunUntil(() => Shown(game.deadCanvas), 3));
    }

    [Fact]
    public void Fuel_DrainsWarnsRefillsAndAnEmptyTankEndsInTheOcean()
    {
        GameManager game = Flying();
        Slider fuel = game.fuelSlider;
        float before = fuel.value;
        // Two seconds must drain between 0.4 and 1.2. At the normal rate of 0.4 asserted in the
        // boost test, that is 0.8.
        Run(2);
        Assert.InRange(fuel.value, before - 1.2f, before - 0.4f);
        // A fuel pickup at 50 gives 78–80 after 1.5 s, which is +30 less the drain over that time.
        fuel.value = 50;
        Place("Fuel", 15);
        Run(1.5f);
        Assert.InRange(fuel.value, 78, 80);
        fuel.value = 30;
        Run(0.5f);
        Assert.True(game.audioManager.m_WarningAudio.isPlaying);
        Assert.NotEqual(Color.white, game.fuelGaugeManager.backgroundImage.color);
        // An empty tank kills within 0.5 s. The plane is below height 3 by the time the results
        // show, and StopGame appears exactly once even after 3 more seconds.
        fuel.value = 0;
        Assert.True(RunUntil(() => game.isDead, 0.5f));
        Assert.True(RunUntil(() => Shown(game.deadCanvas), 5));
        Assert.True(Player.transform.position.y < 3);
        Run(3);
        Assert.Single(Regex.Matches(Log.ToString(), "StopGame"));
    }

    /// <summary>
    /// Above 80 fuel and 80 health, a pickup goes to the bonus slot instead of being applied. A new
    /// type replaces whatever is stored. A pickup matching the stored one is applied instead, which
    /// lifts the 90 value past 95.
    /// </summary>
    [Theory]
    [InlineData("Fuel", "Repair", "Fuel", false)]
    [InlineData("Fuel", "Fuel", "Fuel", true)]
    [InlineData("Repair", "", "Repair", false)]
    [InlineData("Repair", "Fuel", "Repair", false)]
    [InlineData("Repair", "Repair", "Repair", true)]
    public void PickupAbove80_IsStoredSwappedOrRefills(string pickup, string stored, string shown, bool refills)
    {
        GameManager game = Flying();
        // The stored item is picked up first, while fuel and health are still full, so it lands in
        // the slot.
        if (stored != "") Place(stored, 15);
        Run(0.5f);
        game.fuelSlider.value = 90;
        Health.TakeDamage(10);
        Place(pickup, 15);
        Run(1.5f);
        BonusManager bonus = game.bonusManager;
        Assert.Equal(shown == "Fuel", Shown(bonus.bonusItem[0]));
        Assert.Equal(shown == "Repair", Shown(bonus.bonusItem[1]));
        Assert.Equal(refills, (pickup == "Fuel" ? game.fuelSlider.value : Health.m_CurrentHealth) > 95);
    }

    [Fact]
    public void Pickups_RubyRepairAndTreasureChest()
    {
        GameManager game = Flying();
        // A ruby sets the counter text to "1" and is deactivated. After 50 damage, a repair adds
        // 30 (50 → 80), and a treasure chest is saved as 1.
        GameObject ruby = Place("Ruby", 15);
        Run(0.5f);
        Assert.Equal("1", game.rubyText.text);
        Assert.False(ruby.activeSelf);
        Health.TakeDamage(50);
        Place("Repair", 15);
        Run(0.5f);
        Assert.Equal(80, Health.m_CurrentHealth);
        Place("TreasureChest", 15);
        Run(1.5f);
        Assert.Equal(1, Saved().treasureAmount);
    }

    [Fact]
    public void Pickups_DoublerBoosterCountsTwoPerRuby()
    {
        // With one doubler booster owned, a single ruby counts as 2.
        GameManager game = Flying(d => d.DoublerBoost = 1);
        Place("Ruby", 15);
        Run(0.5f);
        Assert.Equal(2, game.rubyNum);
    }

    [Fact]
    public void Boost_SpeedsUpLiftsDrainsMoreThenCoolsDown()
    {
        GameManager game = Flying();
        BoastManager boost = game.boastManager;
        // Boost raises speed to 65–75 from a base of 50 and drain to 0.9 from 0.4. It also climbs
        // above height 8 and empties the ready slider.
        Press(boost.BoastSpeedUp);
        Run(2);
        Assert.InRange(game.playerControl.currentSpeed, 65, 75);
        Assert.Equal(0.9f, game.fuelGaugeManager.m_ReduceValue, 2);
        Assert.True(Player.transform.position.y > 8);
        Assert.Equal(0, boost.readySlider.value);
        // After boost ends, it stays disabled for more than 2.5 s and is back within 3.5 s, with
        // the slider full and speed and drain at base values.
        Press(boost.BoastSpeedDown);
        Assert.True(Shown(boost.info));
        Run(2.5f);
        Assert.False(boost.boastEnable);
        Run(1);
        Assert.True(boost.boastEnable);
        Assert.Equal(1, boost.readySlider.value);
        Assert.Equal(50, game.playerControl.currentSpeed, 1);
        Assert.Equal(0.4f, game.fuelGaugeManager.m_ReduceValue, 2);
    }

    [Fact]
    public void Boost_ChargingBoosterShortensTheCooldown()
    {
        GameManager game = Flying(d => d.chargingBoost = 1);
        BoastManager boost = game.boastManager;
        // With a charging booster, the second sprite shows and boost is ready again within 1.2 s.
        Press(boost.BoastSpeedUp, boost.BoastSpeedDown);
        Assert.Equal("Power Booster_2", boost.chargingBoostImage.sprite.name);
        Run(1.2f);
        Assert.True(boost.boastEnable);
    }

    [Fact]
    public void BonusItem_StoredFuelAppliesOnce()
    {
        GameManager game = Flying();
        BonusManager bonus = game.bonusManager;
        // The first pickup happens at a full tank, so the fuel goes to slot 0.
        Place("Fuel", 15);
        Run(0.5f);
        Assert.True(Shown(bonus.bonusItem[0]));
        game.fuelSlider.value = 40;
        // Using it at 40 gives 69–70 after a second, which is +30 less drain. The button then
        // hides, and a second press adds nothing.
        Press(bonus.UsingBonusItem);
        Run(1);
        Assert.InRange(game.fuelSlider.value, 69, 70);
        Assert.False(Shown(bonus.bonusButton));
        Press(bonus.UsingBonusItem);
        Run(1);
        Assert.True(game.fuelSlider.value < 69.8f);
    }

    [Fact]
    public void BonusItem_StoredRepairRestoresHealth()
    {
        GameManager game = Flying();
        Place("Repair", 15);
        Run(0.5f);
        Health.TakeDamage(50);
        // A stored repair applies on the press itself, with no step needed: 50 → 80.
        Press(game.bonusManager.UsingBonusItem);
        Assert.Equal(80, Health.m_CurrentHealth);
    }
}
