/*
 * Stretches the wall along its local x: on each enable it reads one more level-file line as the x
 * scale, keeping y and z at 1.
 */
using UnityEngine;
using System.Globalization;

public class Wall : MonoBehaviour
{
	private Transform myTransform;
	private Vector3 size;

	private void Awake()
	{
		myTransform = transform;
		size = Vector3.one;
	}
	private void OnEnable()
	{
		size.x = float.Parse(Level.script.ReadFile(), CultureInfo.InvariantCulture);
		myTransform.localScale = size;
	}
}
