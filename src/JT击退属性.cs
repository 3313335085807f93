using UnityEngine;

/// <summary>
/// A knockback: pushes 击退目标 along 击退方向 at 击退值 per second, falling by 击退衰减 per second, then removes
/// itself.
/// </summary>
public class JT击退属性 : MonoBehaviour
{
    public GameObject 击退目标;

    public float 击退值;

    public float 击退衰减;

    public Vector3 击退方向;

    private void Update()
    {
        if (!击退目标 || 击退值 <= 0f)
        {
            Object.Destroy(base.gameObject);
            return;
        }

        击退目标.transform.position += 击退方向 * 击退值 * Time.deltaTime;
        击退值 -= 击退衰减 * Time.deltaTime;
    }
}
