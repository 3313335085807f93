using UnityEngine;

/// <summary>
/// A unit's main attributes. The defaults let a fresh unit act: standing, at full health, on the ground.
/// </summary>
public class Zsx主属性 : MonoBehaviour
{
    public float 尺寸 = 1f;

    public bool 允许移动;

    public string 状态机 = "STAND";

    public GameObject 目标;

    public float 碰撞体积;

    public float 生命值 = 100f;

    public float 生命值上限 = 100f;

    public bool 死亡;

    public float 全局速度 = 1f;

    public float 攻击速度 = 1f;

    public float 移动速度 = 1f;

    public string 碰撞属性 = "地面";

    public int 方向;

    public int 阵营;

    public float 攻击力比率 = 1f;

    public int 体型 = 1;

    public bool 无敌;

    public float 杀死单位吸血量;

    // The damage comes off 生命值; an 无敌 unit takes none.
    public void 伤害(float 伤害值, string 攻击属性, GameObject 攻击者, bool 附加)
    {
        if (!无敌)
        {
            生命值 -= 伤害值;
        }
    }
}
