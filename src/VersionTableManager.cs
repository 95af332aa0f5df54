/*
 * Unity component whose Start and Update callbacks contain no code.
 */
using UnityEngine;

public class VersionTableManager : MonoBehaviour
{

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
