using UnityEngine;

/// <summary> One page of a tabbed panel; its siblings are the other pages. </summary>
public class KGuiTab : MonoBehaviour
{
}
