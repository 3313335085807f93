// One test a job of ../shared/JOBS.md, then the rules those jobs rest on, each through the hunter as the
// example joins it, driving frames and reading the outcome. The tests share 总单位 and the engine's clock,
// so they run one at a time, each on an empty scene.
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class 猎手Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one. It empties the
    /// engine's behaviours, repeating calls, pending destroys and clock, clears the static 总单位 list
    /// that every test shares, and reseeds Random so that rolls repeat from run to run.
    /// </summary>
    public 猎手Tests()
    {
        Engine.Clear();
        Game游戏属性.总单位.Clear();
        Random.InitState(1);
    }

    private static void 运行(float 秒)
    {
        // Rounding keeps the frame count right when 秒 × 30 comes out just under a whole number in
        // float. For example, 0.1 s gives 3 frames and 2.1 s gives 63 frames.
        for (int 帧 = 0; 帧 < (int)Math.Round(秒 * 30f); 帧++)
        {
            Engine.Step(1f / 30f);
        }
    }

    // Steps frames until the condition holds, for at most 10 s of game time.
    private static void 直到(Func<bool> 条件)
    {
        for (int 帧 = 0; 帧 < 300 && !条件(); 帧++)
        {
            Engine.Step(1f / 30f);
        }

        // The final check turns a condition that never held within the 300 frames into a failure,
        // instead of letting the test go on.
        Assert.True(条件());
    }

    [Fact]
    public void 索敌_takes_the_nearest_enemy_and_drops_it_once_it_no_longer_passes()
    {
        行为_伏地菇猎手Fdgls 猎手 = 示例.猎手(0f, 0f);
        // The unit already appears in 总单位 right after Instantiate, before any frame has run.
        Assert.Contains(猎手.gameObject, Game游戏属性.总单位);
        Zsx主属性 远 = 示例.单位(15f, 0f);
        Zsx主属性 近 = 示例.单位(-10f, 0f);
        运行(0.1f);
        Assert.Same(近.gameObject, 猎手.Data.目标);
        // Both enemies drop to zero health, so neither can be taken again and the target has to go
        // back to null.
        近.生命值 = 0f;
        远.生命值 = 0f;
        运行(0.5f);
        Assert.Null(猎手.Data.目标);
    }

    [Fact]
    public void 索敌_passes_over_allies_the_dead_the_buried_and_units_out_of_sight()
    {
        行为_伏地菇猎手Fdgls 猎手 = 示例.猎手(0f, 0f);
        示例.单位(1f, 0f, 1);
        示例.单位(2f, 0f).生命值 = 0f;
        示例.单位(3f, 0f).碰撞属性 = "脑子";
        // At 20.6 this enemy stays unseen, while the 浮空 unit at 20.4 below is found. Together they
        // put the reach of sight between the two.
        示例.单位(20.6f, 0f);
        运行(1f);
        Assert.Null(猎手.Data.目标);
        Zsx主属性 浮空 = 示例.单位(20.4f, 0f);
        浮空.碰撞属性 = "浮空";
        运行(0.5f);
        Assert.Same(浮空.gameObject, 猎手.Data.目标);
    }

    [Fact]
    public void 移动_a_ready_hunter_burrows_towards_its_target_or_its_side_and_a_hunter_not_ready_stands()
    {
        // Ready after 0.2 s, once its first scan has found the enemy.
        行为_伏地菇猎手Fdgls 有目标 = 示例.猎手(0f, 0f, 0f);
        有目标.Data.攻击速度 = 10f;
        示例.单位(-10f, 0f);
        行为_伏地菇猎手Fdgls 无目标 = 示例.猎手(0f, 100f);
        // Moving this hunter to 阵营 3 makes it the one that reads as having no target in this test.
        无目标.Data.阵营 = 3;
        行为_伏地菇猎手Fdgls 未就绪 = 示例.猎手(0f, 200f, 0f);
        运行(0.4f);
        Assert.Equal("DOWN", 有目标.Data.状态机);
        Assert.Equal("脑子", 有目标.Data.碰撞属性);
        Assert.Equal(-1, 有目标.Data.方向);
        Assert.Equal("DOWN", 无目标.Data.状态机);
        Assert.Equal(-1, 无目标.Data.方向);
        直到(() => 有目标.Data.状态机 == "STAND_DOWN");
        // By the time the first hunter reaches STAND_DOWN, the targetless hunter is expected to be
        // there too.
        Assert.Equal("STAND_DOWN", 无目标.Data.状态机);
        Assert.Equal("脑子", 有目标.Data.碰撞属性);
        Assert.Equal("STAND", 未就绪.Data.状态机);
        Assert.Equal("地面", 未就绪.Data.碰撞属性);
        Assert.Equal(1, 未就绪.Data.方向);
    }

    [Fact]
    public void 攻击判定_from_below_deals_triple_damage_and_knocks_back_every_enemy_in_the_strike_radius()
    {
        行为_伏地菇猎手Fdgls 猎手 = 示例.猎手(0f, 0f);
        Zsx主属性 目标 = 示例.单位(2f, 0f, 2, 3);
        Zsx主属性 旁 = 示例.单位(7.9f, 0f);
        Zsx主属性 远 = 示例.单位(-8.1f, 0f);
        直到(() => 猎手.Data.状态机 == "ATTACK_DOWN");
        // One more frame is stepped so that the clip for the new state has been started before
        // lastAnimationName is read.
        Engine.Step(1f / 30f);
        Assert.Equal("attack_down", 猎手.Arm.animation.lastAnimationName);
        直到(() => 目标.生命值 < 100f);
        // 34 is 100 − 3 × 22, where 22 is the plain hit seen in the 即死 test.
        Assert.Equal(34f, 目标.生命值, 3);
        直到(() => 猎手.Data.状态机 == "STAND");
        运行(1f);
        // The first range adds a 1.2 to 1.4 shift to the 4.8 to 5.1 push that the bystander gets
        // on its own.
        Assert.InRange(目标.transform.position.x, 2f + 1.2f + 4.8f, 2f + 1.4f + 5.1f);
        Assert.InRange(旁.transform.position.x, 7.9f + 4.8f, 7.9f + 5.1f);
        Assert.Equal(100f, 旁.生命值);
        // At −8.1 this unit is just outside the strike radius, while the bystander at 7.9 is just
        // inside it.
        Assert.Equal(-8.1f, 远.transform.position.x);
    }

    [Fact]
    public void 攻击判定_from_the_surface_waits_for_the_cooldown_then_deals_攻击力()
    {
        行为_伏地菇猎手Fdgls 猎手 = 示例.猎手(0f, 0f, 0f);
        猎手.Data.攻击速度 = 2f;
        猎手.Data.全局速度 = 1.5f;
        猎手.Data.攻击力比率 = 0.5f;
        猎手.Data.尺寸 = 2f;
        Zsx主属性 目标 = 示例.单位(6f, 0f, 2, 3);
        运行(0.6f);
        Assert.Equal("STAND", 猎手.Data.状态机);
        直到(() => 猎手.Data.状态机 == "ATTACK");
        // With a prefab 攻击间隔 of 0, the hunter stands at first and attacks only between 0.6 s and
        // 0.75 s.
        Assert.InRange(Time.time, 0.6f, 0.75f);
        Engine.Step(1f / 30f);
        Assert.Equal("attack", 猎手.Arm.animation.lastAnimationName);
        // The expected timeScale of 3 comes from 攻击速度 2 × 全局速度 1.5.
        Assert.InRange(猎手.Arm.animation.timeScale, 3f * 0.9f, 3f * 1.1f);
        直到(() => 猎手.Data.状态机 == "STAND");
        // 89 is 100 − 22 × 0.5, using the 攻击力比率 set above.
        Assert.Equal(89f, 目标.生命值, 3);
    }

    [Theory]
    [InlineData("死亡")]
    [InlineData("离开")]
    [InlineData("阵营")]
    public void 事件_a_hit_whose_target_no_longer_passes_at_the_hit_frame_does_nothing(string 变化)
    {
        行为_伏地菇猎手Fdgls 猎手 = 示例.猎手(0f, 0f, 0f);
        Zsx主属性 目标 = 示例.单位(2f, 0f, 2, 3);
        直到(() => 猎手.Data.状态机 == "ATTACK");
        if (变化 == "死亡")
        {
            目标.生命值 = 0f;
        }
        else if (变化 == "离开")
        {
            // The target moves to 8.1, just past the 7.9 that the strike radius test still
            // reaches.
            目标.transform.position = new Vector3(8.1f, 0f);
        }
        else
        {
            目标.阵营 = 1;
        }

        // These values are read after the change, so the asserts check that the hit leaves them
        // exactly as they are.
        float 生命值 = 目标.生命值;
        float x = 目标.transform.position.x;
        直到(() => 猎手.Data.状态机 == "STAND");
        运行(1f);
        Assert.Equal(生命值, 目标.生命值);
        Assert.Equal(x, 目标.transform.position.x);
    }

    private const int 种子5 = 4, 种子6 = 3, 种子7 = 16, 种子4 = 12;

    // Each seed gives the hit in this scene the roll it names: 5 kills at any health, 6 below 70 %, 7 below
    // 50 % and 4 below 20 % of 生命值上限, never a unit of 体型 above 2 or an 无敌 one.
    [Theory]
    [InlineData(种子5, 100f, 1, false, true)]
    [InlineData(种子5, 100f, 3, false, false)]
    [InlineData(种子5, 100f, 1, true, false)]
    [InlineData(种子6, 91f, 1, false, true)]
    [InlineData(种子6, 93f, 1, false, false)]
    [InlineData(种子7, 71f, 1, false, true)]
    [InlineData(种子7, 73f, 1, false, false)]
    [InlineData(种子4, 41f, 1, false, true)]
    [InlineData(种子4, 43f, 1, false, false)]
    public void 即死_follows_the_roll_and_heals_the_hunter_up_to_its_cap(int 种子, float 生命值, int 体型, bool 无敌, bool 即死)
    {
        // The seed must be set before the hunter and the target are made, because the roll comes
        // from the shared Random sequence.
        Random.InitState(种子);
        行为_伏地菇猎手Fdgls 猎手 = 示例.猎手(0f, 0f, 0f);
        猎手.Data.生命值 = 80f;
        Zsx主属性 目标 = 示例.单位(2f, 0f, 2, 体型);
        目标.生命值 = 生命值;
        目标.无敌 = 无敌;
        直到(() => 猎手.Data.状态机 == "ATTACK");
        直到(() => 猎手.Data.状态机 == "STAND");
        Assert.Equal(即死, 目标.死亡);
        // Worked case: a target at 91 health that survives ends at 91 − 22 = 69. An 无敌 target
        // keeps its health unchanged.
        Assert.Equal(即死 ? 0f : 无敌 ? 生命值 : 生命值 - 22f, 目标.生命值, 3);
        // A kill heals the hunter by the prefab's 杀死单位吸血量 of 30. Starting from 80, that gives 110,
        // which is capped at 生命值上限 100.
        Assert.Equal(即死 ? 100f : 80f, 猎手.Data.生命值);
    }

    [Fact]
    public void 击退_pushes_its_target_away_and_is_removed_once_spent()
    {
        行为_伏地菇猎手Fdgls 猎手 = 示例.猎手(0f, 0f, 0f);
        猎手.击退值 = 9f;
        Zsx主属性 目标 = 示例.单位(-2f, 0f, 2, 3);
        直到(() => 目标.生命值 < 100f);
        // Exactly one knockback object exists right after the hit.
        Assert.Single(Object.FindObjectsOfType<JT击退属性>());
        运行(1f);
        // With 击退值 raised to 9, the target at −2 ends up pushed left by 2.7 to 3.0.
        Assert.InRange(目标.transform.position.x, -2f - 2.7f - 0.3f, -2f - 2.7f);
        // The knockback object has destroyed itself once its push is spent.
        Assert.Empty(Object.FindObjectsOfType<JT击退属性>());
    }

    [Fact]
    public void 恢复_heals_50_every_5_s_while_buried_up_to_生命值上限()
    {
        行为_伏地菇猎手Fdgls 埋 = 示例.猎手(0f, 0f);
        埋.Data.生命值 = 120f;
        埋.Data.生命值上限 = 200f;
        行为_伏地菇猎手Fdgls 站 = 示例.猎手(0f, 100f, 0f);
        站.Data.攻击速度 = 0.5f;
        站.Data.生命值 = 120f;
        运行(2.1f);
        // The buried hunter has healed once by 2.1 s: 120 + 50 = 170.
        Assert.Equal(170f, 埋.Data.生命值);
        // The standing hunter, held back by its 0 interval and 攻击速度 0.5, gets no healing at all.
        Assert.Equal(120f, 站.Data.生命值);
        运行(5f);
        // A second heal would reach 220, so health stops at the 200 cap.
        Assert.Equal(200f, 埋.Data.生命值);
    }

    [Fact]
    public void 死亡判断_plays_death_stops_the_hunter_and_its_DEATH_event_destroys_it()
    {
        行为_伏地菇猎手Fdgls 猎手 = 示例.猎手(2f, 3f);
        Zsx主属性 目标 = 示例.单位(4f, 3f);
        猎手.Data.伤害(100f, "物理", null, false);
        运行(0.1f);
        Assert.True(猎手.Data.死亡);
        Assert.Equal("DEATH", 猎手.Data.状态机);
        Assert.Equal("death", 猎手.Arm.animation.lastAnimationName);
        // While the death clip plays, the hunter stays in 总单位. It leaves only when the DEATH event
        // destroys it.
        Assert.Contains(猎手.gameObject, Game游戏属性.总单位);
        直到(() => !猎手);
        Assert.DoesNotContain(猎手.gameObject, Game游戏属性.总单位);
        Assert.Equal(0, 猎手.Arm.sortingOrder);
        Assert.Equal(100f, 目标.生命值);
    }

    [Fact]
    public void 动画_plays_each_state_clip_at_its_speed_and_sorts_by_position()
    {
        行为_伏地菇猎手Fdgls 猎手 = 示例.猎手(2f, 3f);
        猎手.Data.全局速度 = 2f;
        猎手.Data.移动速度 = 1.5f;
        运行(0.1f);
        Assert.Equal(-3200, 猎手.Arm.sortingOrder);
        Assert.Equal("down", 猎手.Arm.animation.lastAnimationName);
        // The expected timeScale of 3 comes from 全局速度 2 × 移动速度 1.5, as the down clip plays.
        Assert.InRange(猎手.Arm.animation.timeScale, 3f * 0.9f, 3f * 1.1f);
        直到(() => 猎手.Data.状态机 == "STAND_DOWN");
        Engine.Step(1f / 30f);
        Assert.Equal("stand_down", 猎手.Arm.animation.lastAnimationName);
    }
}
