/*
 * Links an avatar's map and bar objects and holds an alive flag; Die and Revive only toggle the
 * dead icon and never change that flag.
 */
using UnityEngine;

[System.Serializable]
public class Charactor : MonoBehaviour
{
    public GameObject mapAvatar;
    public GameObject barAvatar;
    public GameObject deadIcon;
    private bool isAlive;

    public bool IsAlive
    {
        get { return isAlive; }
        set { isAlive = value; }
    }
    public void Die()
    {
        deadIcon.SetActive(true);
    }

    public void Revive()
    {
        deadIcon.SetActive(false);
    }
}
