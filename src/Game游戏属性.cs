using System.Collections.Generic;
using UnityEngine;

public class Game游戏属性
{
    // Every live unit. A unit registers itself in Awake and leaves in OnDestroy.
    public static List<GameObject> 总单位 = new List<GameObject>();
}
