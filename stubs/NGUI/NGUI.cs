// Stand-in for the NGUI widget library, which cannot be had here: only the members the game calls.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UIImageButton : MonoBehaviour
{
}
