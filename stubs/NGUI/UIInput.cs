// Stand-in for NGUI's UIInput: keeps its value, shows it on its label and runs onChange when the value
// changes and onSubmit on Submit() (what NGUI does when the user presses Enter). A host types by setting
// value, then calling Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mValue = "";
	private string mDefaultText = "";
	private bool mInitDone;

	public string value
	{
		get { return mValue; }
		set
		{
			Init();
			value = value ?? "";
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			if (label != null)
			{
				label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
			}
			EventDelegate.Execute(onChange);
		}
	}

	public void Submit()
	{
		if (gameObject.activeInHierarchy)
		{
			EventDelegate.Execute(onSubmit);
		}
	}

	private void Init()
	{
		if (!mInitDone)
		{
			mInitDone = true;
			if (label == null)
			{
				UILabel[] labels = GetComponentsInChildren<UILabel>(true);
				label = labels.Length > 0 ? labels[0] : null;
			}
			if (label != null)
			{
				mDefaultText = label.text;
			}
		}
	}
}
