/*
 * Drives one melee unit that burrows and resurfaces, using the shared Zsx主属性 record in Data as its
 * state, and plays DragonBones clips to match. Every half second it rescans the shared unit list
 * for the nearest valid enemy. Each frame it advances a string state machine through STAND, DOWN,
 * STAND_DOWN, ATTACK and ATTACK_DOWN, and animation frame events move it on or deal the hit.
 * Burrowed attacks do triple damage and push back every nearby enemy. Any hit on a small target
 * can roll an instant kill that heals the unit.
 */
using DragonBones;
using UnityEngine;

public class 行为_伏地菇猎手Fdgls : MonoBehaviour
{
    /// <summary>
    /// One of these sound prefabs is picked at random per hit; an empty array plays no sound.
    /// </summary>
    public GameObject[] 打击音效 = new GameObject[0];

    public GameObject[] 即死音效 = new GameObject[0];

    /// <summary>
    /// Shared per-unit record (health, team, state, target, speeds) that this script reads and
    /// writes throughout.
    /// </summary>
    public Zsx主属性 Data;

    public UnityArmatureComponent Arm;

    /// <summary>
    /// Sight radius used by 敌人判断; the unit's own 碰撞体积 is added to it.
    /// </summary>
    public float 视野 = 20f;

    public float 攻击力 = 22f;

    public float 击退值 = 6f;

    public float 击退衰减 = 15f;

    /// <summary>
    /// Cooldown timer that counts up toward 攻击间隔上限; since it starts equal to the cap, the first
    /// attack can happen at once.
    /// </summary>
    public float 攻击间隔 = 2f;

    public float 攻击间隔上限 = 2f;

    public float 攻击距离 = 3f;

    public GameObject 击退;

    public GameObject 即死效果;

    public string 攻击属性 = "物理";

    /// <summary>
    /// Last state whose clip was played, so 动画切换 calls Play only when Data.状态机 changes.
    /// </summary>
    public string 当前动画 = "";

    private void Awake()
    {
        // Registers in the global unit list that 索敌 and the burrowed attack scan; OnDestroy
        // removes it again.
        Game游戏属性.总单位.Add(base.gameObject);
        Arm.AddDBEventListener(EventObject.FRAME_EVENT, 事件);
        // The first scan's delay grows with the list size to stagger units, e.g. 30 registered
        // units give a 0.3 s delay, then one scan every 0.5 s.
        InvokeRepeating("索敌", Game游戏属性.总单位.Count * 0.01f, 0.5f);
    }

    private void OnDestroy()
    {
        Game游戏属性.总单位.Remove(base.gameObject);
    }

    private void Start()
    {
        // Scales the reach once by unit size, e.g. 3 × 1.5 gives 4.5; every later range check uses
        // the scaled value.
        攻击距离 *= Data.尺寸;
        // Heals every 5 s after a 2 s delay, but 恢复 only adds health while burrowed in STAND_DOWN.
        InvokeRepeating("恢复", 2f, 5f);
        Data.允许移动 = false;
    }

    private void Update()
    {
        // Death is checked first so the DEATH clip switches in the same frame; a dead unit then
        // skips all behaviour below.
        死亡判断();
        动画切换();
        动画速度();
        if (!Data.死亡)
        {
            层次();
            攻击冷却();
            待机时移动();
            攻击判定();
            移动();
        }
    }

    private void 层次()
    {
        // Lower and further-left units get higher sorting orders and draw in front, e.g. y = 2, x
        // = 1 gives -2100; the int cast truncates.
        Arm.sortingOrder = (int)(base.transform.position.y * -1000f + base.transform.position.x * -100f);
    }

    private void 待机时移动()
    {
        // Only acts while movement is allowed and the unit is not attacking or burrowed; it then
        // stops in STAND when the target is within reach.
        if (Data.状态机 != "ATTACK" && Data.状态机 != "ATTACK_DOWN" && Data.状态机 != "STAND_DOWN" && Data.状态机 != "DOWN" && Data.允许移动 && Data.目标)
        {
            Zsx主属性 component = Data.目标.GetComponent<Zsx主属性>();
            // Reach is the scaled 攻击距离 plus the target's collision size.
            if (Vector2.Distance(component.transform.position, base.transform.position) < 攻击距离 + component.碰撞体积)
            {
                Data.状态机 = "STAND";
            }
        }
    }

    private void 死亡判断()
    {
        if (Data.生命值 <= 0f)
        {
            Data.死亡 = true;
            Data.状态机 = "DEATH";
        }
    }

    private void 动画切换()
    {
        if (当前动画 != Data.状态机)
        {
            当前动画 = Data.状态机;
            switch (当前动画)
            {
                case "STAND":
                    // Integer Random.Range excludes its upper bound, so it always returns 1 and the
                    // clip always plays; the same holds for every case below.
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("stand");
                    }
                    break;
                case "ATTACK":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("attack");
                    }
                    break;
                case "ATTACK_DOWN":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("attack_down");
                    }
                    break;
                case "DOWN":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("down");
                    }
                    break;
                case "STAND_DOWN":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("stand_down");
                    }
                    break;
                case "DEATH":
                    if (Random.Range(1, 2) == 1)
                    {
                        Arm.animation.Play("death");
                    }
                    break;
            }
        }
    }

    private void 动画速度()
    {
        if (当前动画 == "ATTACK" || 当前动画 == "ATTACK_DOWN")
        {
            // Attack clips follow attack speed and the others follow move speed, each with a
            // random ±10% jitter so units do not animate in lockstep.
            Arm.animation.timeScale = Data.全局速度 * Data.攻击速度 * Random.Range(0.9f, 1.1f);
        }

        if (当前动画 == "STAND" || 当前动画 == "DEATH")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
        }

        if (当前动画 == "DOWN" || 当前动画 == "STAND_DOWN")
        {
            Arm.animation.timeScale = Data.全局速度 * Data.移动速度 * Random.Range(0.9f, 1.1f);
            // While underground the unit reports 脑子 instead of 地面, and 敌人判断 in this class only
            // accepts 地面 or 浮空 units.
            Data.碰撞属性 = "脑子";
        }
        else
        {
            Data.碰撞属性 = "地面";
        }
    }

    private void 移动()
    {
        if (Data.目标)
        {
            Zsx主属性 component = Data.目标.GetComponent<Zsx主属性>();
            // With a target out of reach and the cooldown full, a standing unit starts burrowing;
            // the DOWN frame event later turns this into STAND_DOWN.
            if (Vector2.Distance(component.transform.position, base.transform.position) > 攻击距离 + component.碰撞体积 && Data.状态机 == "STAND" && 攻击间隔 >= 攻击间隔上限)
            {
                Data.状态机 = "DOWN";
            }

            // Faces the target horizontally; ties on x face left.
            if (Data.目标.transform.position.x > base.transform.position.x)
            {
                Data.方向 = 1;
            }
            else
            {
                Data.方向 = -1;
            }
            return;
        }

        // Without a target the unit still burrows once the cooldown is full, and it faces by team:
        // team 1 right, others left.
        if (Data.状态机 == "STAND" && 攻击间隔 >= 攻击间隔上限)
        {
            Data.状态机 = "DOWN";
        }

        if (Data.阵营 == 1)
        {
            Data.方向 = 1;
        }
        else
        {
            Data.方向 = -1;
        }
    }

    private void 恢复()
    {
        if (Data.状态机 == "STAND_DOWN")
        {
            // Adds 50 health per tick, clamped to 生命值上限.
            Data.生命值 += 50f;
            if (Data.生命值 > Data.生命值上限)
            {
                Data.生命值 = Data.生命值上限;
            }
        }
    }

    private void 索敌()
    {
        // The target is kept during ATTACK so the swing's hit event still has it; otherwise it is
        // cleared and rebuilt by the scan.
        if (Data.状态机 != "ATTACK")
        {
            Data.目标 = null;
        }

        for (int i = 0; i < Game游戏属性.总单位.Count; i++)
        {
            Zsx主属性 component = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
            // Passing true makes each accepted unit strictly closer than the current target, so
            // the loop ends on the nearest enemy; on a tie the earlier list entry wins.
            if (敌人判断(component, true))
            {
                Data.目标 = Game游戏属性.总单位[i];
            }
        }
    }

    private void 攻击冷却()
    {
        if (攻击间隔 < 攻击间隔上限)
        {
            // Scaled by global and attack speed, so with both at 1 and a cap of 2 an attack is
            // ready 2 s after the last one; the value may slightly overshoot the cap.
            攻击间隔 += Time.deltaTime * Data.全局速度 * Data.攻击速度;
        }
    }

    private void 攻击判定()
    {
        // No attack is started mid-burrow; from STAND_DOWN the unit strikes from underground as
        // ATTACK_DOWN.
        if (Data.目标 && Data.状态机 != "DOWN")
        {
            Zsx主属性 component = Data.目标.GetComponent<Zsx主属性>();
            if (攻击间隔 >= 攻击间隔上限 && Vector2.Distance(component.transform.position, base.transform.position) < 攻击距离 + component.碰撞体积)
            {
                if (Data.状态机 == "STAND_DOWN")
                {
                    Data.状态机 = "ATTACK_DOWN";
                    // Resetting the cooldown here keeps this branch from firing again next frame
                    // while the clip plays.
                    攻击间隔 = 0f;
                }
                else
                {
                    Data.状态机 = "ATTACK";
                    攻击间隔 = 0f;
                }
            }
        }
    }

    /// <summary>
    /// DragonBones frame-event handler; event names drive the state machine and damage timing, so
    /// the clips must emit ATTACK, ATTACK_DOWN, ATTACK_END, DOWN and DEATH.
    /// </summary>
    private void 事件(string type, EventObject eventObject)
    {
        string name = eventObject.name;
        Zsx主属性 component;
        if (!(name == "ATTACK_DOWN"))
        {
            if (!(name == "ATTACK"))
            {
                if (name == "ATTACK_END")
                {
                    Data.状态机 = "STAND";
                    return;
                }

                if (name == "DOWN")
                {
                    Data.状态机 = "STAND_DOWN";
                    return;
                }

                if (name == "DEATH")
                {
                    // Destroying the object also triggers OnDestroy, which removes it from the
                    // global list.
                    Object.Destroy(base.gameObject);
                    return;
                }
            }
            else
            {
                // The hit lands only if the target still exists, this unit is alive, the target is
                // still a valid enemy with the distance test off, and it is within 2.5 × 攻击距离 plus
                // this unit's own collision size, e.g. 3 × 2.5 + 0.5 = 8.
                if (!Data.目标 || !(Data.生命值 > 0f) || !敌人判断(component = Data.目标.GetComponent<Zsx主属性>(), false) || !(Vector2.Distance(component.transform.position, base.transform.position) < 攻击距离 * 2.5f + Data.碰撞体积))
                {
                    return;
                }

                component.伤害(攻击力 * Data.攻击力比率, 攻击属性, base.gameObject, false);
                // The knockback prefab must carry JT击退属性; it is given the target, strength, decay
                // and the unit direction from this unit to the target.
                JT击退属性 component2 = Object.Instantiate(击退, base.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                component2.击退目标 = component.gameObject;
                component2.击退值 = 击退值;
                component2.击退衰减 = 击退衰减;
                component2.击退方向 = (component.transform.position - base.transform.position).normalized;
                if (打击音效.Length != 0)
                {
                    Object.Destroy(Object.Instantiate(打击音效[Random.Range(0, 打击音效.Length)], base.transform.position, Quaternion.identity), 2f);
                }

                // Targets with 体型 above 2 take only the damage and cannot be instantly killed.
                if (component.体型 > 2)
                {
                    return;
                }

                // Integer Random.Range yields 1 to 9; 5 kills outright unless the target is 无敌, 6
                // needs it below 70% health, 7 below 50%, 4 below 20%, and any other roll does
                // nothing.
                switch (Random.Range(1, 10))
                {
                    case 5:
                        if (component.无敌)
                        {
                            break;
                        }

                        component.生命值 = 0f;
                        component.死亡 = true;
                        Object.Destroy(Object.Instantiate(即死效果, component.transform.position, Quaternion.identity), 2f);
                        // Each instant kill heals by 杀死单位吸血量, clamped to 生命值上限.
                        Data.生命值 += Data.杀死单位吸血量;
                        if (Data.生命值 > Data.生命值上限)
                        {
                            Data.生命值 = Data.生命值上限;
                        }

                        if (即死音效.Length != 0)
                        {
                            Object.Destroy(Object.Instantiate(即死音效[Random.Range(0, 即死音效.Length)], base.transform.position, Quaternion.identity), 2f);
                        }

                        break;
                    case 6:
                        if (!component.无敌 && (component.生命值 < component.生命值上限 * 0.7f))
                        {
                            component.生命值 = 0f;
                            component.死亡 = true;
                            Object.Destroy(Object.Instantiate(即死效果, component.transform.position, Quaternion.identity), 2f);
                            Data.生命值 += Data.杀死单位吸血量;
                            if (Data.生命值 > Data.生命值上限)
                            {
                                Data.生命值 = Data.生命值上限;
                            }

                            if (即死音效.Length != 0)
                            {
                                Object.Destroy(Object.Instantiate(即死音效[Random.Range(0, 即死音效.Length)], base.transform.position, Quaternion.identity), 2f);
                            }
                        }

                        break;
                    case 7:
                        if (!component.无敌 && (component.生命值 < component.生命值上限 * 0.5f))
                        {
                            component.生命值 = 0f;
                            component.死亡 = true;
                            Object.Destroy(Object.Instantiate(即死效果, component.transform.position, Quaternion.identity), 2f);
                            Data.生命值 += Data.杀死单位吸血量;
                            if (Data.生命值 > Data.生命值上限)
                            {
                                Data.生命值 = Data.生命值上限;
                            }

                            if (即死音效.Length != 0)
                            {
                                Object.Destroy(Object.Instantiate(即死音效[Random.Range(0, 即死音效.Length)], base.transform.position, Quaternion.identity), 2f);
                            }
                        }

                        break;
                    case 4:
                        if (!component.无敌 && (component.生命值 < component.生命值上限 * 0.2f))
                        {
                            component.生命值 = 0f;
                            component.死亡 = true;
                            Object.Destroy(Object.Instantiate(即死效果, component.transform.position, Quaternion.identity), 2f);
                            Data.生命值 += Data.杀死单位吸血量;
                            if (Data.生命值 > Data.生命值上限)
                            {
                                Data.生命值 = Data.生命值上限;
                            }

                            if (即死音效.Length != 0)
                            {
                                Object.Destroy(Object.Instantiate(即死音效[Random.Range(0, 即死音效.Length)], base.transform.position, Quaternion.identity), 2f);
                            }
                        }

                        break;
                }
            }
        }
        else
        {
            if (Data.目标 && Data.生命值 > 0f && 敌人判断(component = Data.目标.GetComponent<Zsx主属性>(), false) && Vector2.Distance(component.transform.position, base.transform.position) < 攻击距离 * 2.5f + Data.碰撞体积)
            {
                // The burrowed strike uses the same checks as ATTACK but deals triple damage,
                // followed by the same instant-kill roll.
                component.伤害(攻击力 * Data.攻击力比率 * 3f, 攻击属性, base.gameObject, false);
                JT击退属性 component3 = Object.Instantiate(击退, base.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                component3.击退目标 = component.gameObject;
                component3.击退值 = 击退值;
                component3.击退衰减 = 击退衰减;
                component3.击退方向 = (component.transform.position - base.transform.position).normalized;
                if (打击音效.Length != 0)
                {
                    Object.Destroy(Object.Instantiate(打击音效[Random.Range(0, 打击音效.Length)], base.transform.position, Quaternion.identity), 2f);
                }

                if (component.体型 <= 2)
                {
                    switch (Random.Range(1, 10))
                    {
                        case 5:
                            if (!component.无敌)
                            {
                                component.生命值 = 0f;
                                component.死亡 = true;
                                Object.Destroy(Object.Instantiate(即死效果, component.transform.position, Quaternion.identity), 2f);
                                Data.生命值 += Data.杀死单位吸血量;
                                if (Data.生命值 > Data.生命值上限)
                                {
                                    Data.生命值 = Data.生命值上限;
                                }

                                if (即死音效.Length != 0)
                                {
                                    Object.Destroy(Object.Instantiate(即死音效[Random.Range(0, 即死音效.Length)], base.transform.position, Quaternion.identity), 2f);
                                }
                            }

                            break;
                        case 6:
                            if (!component.无敌 && (component.生命值 < component.生命值上限 * 0.7f))
                            {
                                component.生命值 = 0f;
                                component.死亡 = true;
                                Object.Destroy(Object.Instantiate(即死效果, component.transform.position, Quaternion.identity), 2f);
                                Data.生命值 += Data.杀死单位吸血量;
                                if (Data.生命值 > Data.生命值上限)
                                {
                                    Data.生命值 = Data.生命值上限;
                                }

                                if (即死音效.Length != 0)
                                {
                                    Object.Destroy(Object.Instantiate(即死音效[Random.Range(0, 即死音效.Length)], base.transform.position, Quaternion.identity), 2f);
                                }
                            }

                            break;
                        case 7:
                            if (!component.无敌 && (component.生命值 < component.生命值上限 * 0.5f))
                            {
                                component.生命值 = 0f;
                                component.死亡 = true;
                                Object.Destroy(Object.Instantiate(即死效果, component.transform.position, Quaternion.identity), 2f);
                                Data.生命值 += Data.杀死单位吸血量;
                                if (Data.生命值 > Data.生命值上限)
                                {
                                    Data.生命值 = Data.生命值上限;
                                }

                                if (即死音效.Length != 0)
                                {
                                    Object.Destroy(Object.Instantiate(即死音效[Random.Range(0, 即死音效.Length)], base.transform.position, Quaternion.identity), 2f);
                                }
                            }

                            break;
                        case 4:
                            if (!component.无敌 && (component.生命值 < component.生命值上限 * 0.2f))
                            {
                                component.生命值 = 0f;
                                component.死亡 = true;
                                Object.Destroy(Object.Instantiate(即死效果, component.transform.position, Quaternion.identity), 2f);
                                Data.生命值 += Data.杀死单位吸血量;
                                if (Data.生命值 > Data.生命值上限)
                                {
                                    Data.生命值 = Data.生命值上限;
                                }

                                if (即死音效.Length != 0)
                                {
                                    Object.Destroy(Object.Instantiate(即死音效[Random.Range(0, 即死音效.Length)], base.transform.position, Quaternion.identity), 2f);
                                }
                            }

                            break;
                    }
                }
            }

            // Then every enemy within 2.5 × reach plus its own collision size gets a
            // double-strength knockback; the main target, if still in range, receives this second
            // push as well.
            for (int i = 0; i < Game游戏属性.总单位.Count; i++)
            {
                Zsx主属性 component4 = Game游戏属性.总单位[i].GetComponent<Zsx主属性>();
                if (敌人判断(component4, false) && Vector2.Distance(component4.transform.position, base.transform.position) < 攻击距离 * 2.5f + component4.碰撞体积)
                {
                    JT击退属性 component5 = Object.Instantiate(击退, base.transform.position, Quaternion.identity).GetComponent<JT击退属性>();
                    component5.击退目标 = component4.gameObject;
                    component5.击退值 = 击退值 * 2f;
                    component5.击退衰减 = 击退衰减;
                    component5.击退方向 = (component4.transform.position - base.transform.position).normalized;
                    if (打击音效.Length != 0)
                    {
                        Object.Destroy(Object.Instantiate(打击音效[Random.Range(0, 打击音效.Length)], base.transform.position, Quaternion.identity), 2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only for living units of another team whose 碰撞属性 is 地面 or 浮空 and that lie
    /// within 视野 plus this unit's collision size.
    /// </summary>
    private bool 敌人判断(Zsx主属性 data, bool 判断距离)
    {
        bool flag = true;
        if (!(data.生命值 > 0f) || !flag)
        {
            flag = false;
        }

        if (data.阵营 == Data.阵营 || !flag)
        {
            flag = false;
        }

        if ((data.碰撞属性 != "地面" && data.碰撞属性 != "浮空") || !flag)
        {
            flag = false;
        }

        if (!(Vector2.Distance(data.transform.position, base.transform.position) < 视野 + Data.碰撞体积) || !flag)
        {
            flag = false;
        }

        // With 判断距离 true and a current target set, the candidate must also be strictly closer than
        // that target; the current target itself therefore fails this test.
        if (Data.目标 & 判断距离 && (!(Vector2.Distance(data.transform.position, base.transform.position) < Vector2.Distance(Data.目标.transform.position, base.transform.position)) || !flag))
        {
            flag = false;
        }

        return flag;
    }
}
