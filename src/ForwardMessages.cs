/*
 * Relays each drag event this object receives to every object in the list by SendMessage, using
 * the same method name and argument. Targets that lack the method are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForwardMessages : MonoBehaviour {
	public List<GameObject> objects;

	void OnDrag(Vector2 delta) {
		objects.ForEach((GameObject obj) => {
			obj.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		});
	}

	void OnDragStart() {
		objects.ForEach((GameObject obj) => {
			obj.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
		});
	}

	void OnDragEnd() {
		objects.ForEach((GameObject obj) => {
			obj.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
		});
	}

	void OnDragOver(GameObject go) {
		objects.ForEach((GameObject obj) => {
			obj.SendMessage("OnDragOver", go, SendMessageOptions.DontRequireReceiver);
		});
	}
}
