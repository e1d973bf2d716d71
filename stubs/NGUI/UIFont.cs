// Stand-in for the NGUI widget library: a font a label can use (no glyphs here).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
