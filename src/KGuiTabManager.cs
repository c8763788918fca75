using UnityEngine;

/// <summary> Shows one tab and hides the tabs beside it. </summary>
public class KGuiTabManager : MonoBehaviour
{
	public void ActiveTab(KGuiTab _tab)
	{
		foreach (Transform child in _tab.transform.parent)
		{
			KGuiTab tab = child.GetComponent<KGuiTab>();
			if (tab != null)
			{
				tab.gameObject.SetActive(tab == _tab);
			}
		}
	}
}
