/*
 * Caches its GameObject in Start and deactivates it when TurnOff is called.
 */
using UnityEngine;

public class TempObject : MonoBehaviour
{
	private GameObject myGameObject;

	private void Start()
	{
		myGameObject = gameObject;
	}
	private void TurnOff()
	{
		myGameObject.SetActive(false);
	}
}
