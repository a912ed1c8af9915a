/*
 * Serializable pair of a game object and its animation; SpecialAttack has no members.
 */
using UnityEngine;

[System.Serializable]
public class Special
{
    public GameObject gameObject;
    public Animation animation;
    
}

public class SpecialAttack : MonoBehaviour {

  
}
