/*
 * Registers a HomeController through MonoReference; its Start method is empty.
 */
using UnityEngine;

public class HomeController : MonoReference<HomeController>
{
    void Start()
    {
        
    }
}
