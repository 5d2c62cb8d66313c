/*
 * Turns to face directly away from Objective, keeping only yaw and setting roll to Zangle.
 */
using UnityEngine;

public class LookAtObjective : MonoBehaviour {

	public Transform Objective; // 바라볼 타겟 오브젝트
	public int Zangle;

	void Start() {
		transform.LookAt(2 * transform.position - Objective.position);
		transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles[1] , Zangle);

	}

}
