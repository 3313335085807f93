// The host's part, which the Unity editor and a scene would do: it builds the prefabs in code, places the
// units, steps frames of 1/30 s on the engine stand-in (stubs/) and prints what the hunters' code did.
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using UnityEngine;

public static class 示例
{
    // The hunter prefab as the editor holds it. A prefab 攻击间隔 of 0 starts the hunter not ready.
    public static GameObject 猎手预制体(float 攻击间隔 = 2f)
    {
        GameObject 预制体 = new GameObject();
        行为_伏地菇猎手Fdgls 行为 = 预制体.AddComponent<行为_伏地菇猎手Fdgls>();
        行为.Data = 预制体.AddComponent<Zsx主属性>();
        行为.Data.阵营 = 1;
        行为.Data.碰撞体积 = 0.5f;
        行为.Data.杀死单位吸血量 = 30f;
        行为.Arm = 预制体.AddComponent<UnityArmatureComponent>();
        行为.Arm.skeletonFile = "Fdgls_ske.json";
        行为.攻击间隔 = 攻击间隔;
        行为.击退 = new GameObject();
        行为.击退.AddComponent<JT击退属性>();
        // Missing art: the kill effect and the sounds are blank placeholders.
        行为.即死效果 = new GameObject();
        行为.打击音效 = new[] { new GameObject() };
        行为.即死音效 = new[] { new GameObject() };
        return 预制体;
    }

    public static 行为_伏地菇猎手Fdgls 猎手(float x, float y, float 攻击间隔 = 2f)
    {
        return Object.Instantiate(猎手预制体(攻击间隔), new Vector3(x, y), Quaternion.identity).GetComponent<行为_伏地菇猎手Fdgls>();
    }

    // A plain unit: a GameObject with Zsx主属性 only, registered in 总单位 as its own behaviour would do.
    public static Zsx主属性 单位(float x, float y, int 阵营 = 2, int 体型 = 1)
    {
        GameObject 预制体 = new GameObject();
        Zsx主属性 data = 预制体.AddComponent<Zsx主属性>();
        data.阵营 = 阵营;
        data.体型 = 体型;
        data.碰撞体积 = 0.5f;
        GameObject 单位 = Object.Instantiate(预制体, new Vector3(x, y), Quaternion.identity);
        Game游戏属性.总单位.Add(单位);
        return 单位.GetComponent<Zsx主属性>();
    }

    private static void Main()
    {
        // A fixed seed, so that every run prints the same log.
        Random.InitState(4);
        // A burrows and strikes enemy 1 from below; the strike's area knockback reaches enemy 2.
        行为_伏地菇猎手Fdgls 甲 = 猎手(2f, 3f);
        甲.Data.生命值 = 30f;
        // B starts not ready and strikes enemy 3, of 体型 3, from the surface; its ally is never attacked.
        行为_伏地菇猎手Fdgls 乙 = 猎手(2f, -30f, 0f);
        Dictionary<Zsx主属性, string> 名字 = new Dictionary<Zsx主属性, string>
        {
            [甲.Data] = "hunter A",
            [乙.Data] = "hunter B",
            [单位(4f, 3f)] = "enemy 1",
            [单位(8f, 3f)] = "enemy 2",
            [单位(1f, -30f, 1)] = "ally",
        };
        Zsx主属性 大 = 单位(4f, -30f, 2, 3);
        大.碰撞体积 = 2f;
        名字[大] = "enemy 3";
        var 上次 = 名字.Keys.ToDictionary(d => d, d => (d.状态机, d.生命值, 被推: false));
        bool 已报告 = false;
        for (int 帧 = 1; 帧 <= 450; 帧++)
        {
            Engine.Step(1f / 30f);
            if (帧 == 1)
            {
                System.Console.WriteLine($"hunter A at {甲.transform.position}: sortingOrder {甲.Arm.sortingOrder}");
            }

            JT击退属性[] 击退 = Object.FindObjectsOfType<JT击退属性>();
            foreach (var (data, 名) in 名字)
            {
                bool 被推 = 击退.Any(k => k.击退目标 == data.gameObject);
                var 旧 = 上次[data];
                if (data.状态机 != 旧.状态机)
                {
                    System.Console.WriteLine($"{Time.time,6:0.00}s {名}: {旧.状态机} -> {data.状态机}");
                }

                if (data.生命值 != 旧.生命值)
                {
                    string 即死 = data.死亡 && data.阵营 != 1 ? ", killed outright" : "";
                    System.Console.WriteLine($"{Time.time,6:0.00}s {名}: 生命值 {旧.生命值:0} -> {data.生命值:0}{即死}");
                }

                if (旧.被推 && !被推)
                {
                    System.Console.WriteLine($"{Time.time,6:0.00}s {名}: knocked back to {data.transform.position}");
                }

                上次[data] = (data.状态机, data.生命值, 被推);
            }

            if (帧 == 360)
            {
                // Another unit's fatal blow.
                乙.Data.伤害(1000f, "物理", null, false);
            }

            if (!乙 && !已报告)
            {
                已报告 = true;
                System.Console.WriteLine($"{Time.time,6:0.00}s hunter B destroyed, still in 总单位: {Game游戏属性.总单位.Contains(乙.gameObject)}");
            }
        }
    }
}
