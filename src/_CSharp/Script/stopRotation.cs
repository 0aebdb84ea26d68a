/*
 * Every frame, resets either this object or its direct children to zero world rotation, so they
 * stay upright while a parent turns.
 */
using System.Collections.Generic;
using UnityEngine;

public class stopRotation : MonoBehaviour {

	public enum rotationTypes {
		StopChildren,
		StopSelf
	}

	public rotationTypes rotationType;
	public List<Transform> childTrans = new List<Transform>();

	/// <summary>
	/// Only the direct children present at Start are tracked; children added later are not reset.
	/// </summary>
	void Start () {
		foreach (Transform child in transform) {
			childTrans.Add(child);
		}
	}

	void Update () {
		if (rotationType == rotationTypes.StopChildren) {
			foreach (Transform childTran in childTrans) {
				if (childTran != null) {
					childTran.rotation = Quaternion.Euler(0, 0, 0);
				}
			}
		} else if (rotationType == rotationTypes.StopSelf) {
			transform.rotation = Quaternion.Euler(0, 0, 0);
		}
	}
}
