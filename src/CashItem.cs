using UnityEngine;

// 現金技能 (裝備的 issue 補上內容)
public class CashItem : MonoBehaviour
{
}
