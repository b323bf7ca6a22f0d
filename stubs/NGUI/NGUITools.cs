// Stand-in for NGUI's NGUITools: the Unity-tree helpers the game calls, done for real on the GameObject tree.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// As NGUI: activating also activates the children when none of them is active yet, and lets the
	/// widgets find their panel; deactivating turns off the object only.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		if (state)
		{
			Activate(go.transform);
			CallCreatePanel(go.transform);
		}
		else
		{
			go.SetActive(false);
		}
	}

	private static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Activate(t.GetChild(i));
		}
	}

	private static void CallCreatePanel(Transform t)
	{
		var w = t.GetComponent<UIWidget>();
		if (w != null)
		{
			w.CreatePanel();
		}
		for (int i = 0; i < t.childCount; i++)
		{
			CallCreatePanel(t.GetChild(i));
		}
	}
}
