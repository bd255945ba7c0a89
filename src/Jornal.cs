/*
 * Component with empty Start and Update methods, adding no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Jornal : MonoBehaviour 
{
    void Start()
    {

    }

    void Update()
    {
    }
}
