/*
 * Tracks one avatar's hit points in a 2D battle and runs its death and respawn cycle. A collision
 * with the opposing tag costs random damage. When Hp drops below zero, Dead greys the portrait UI,
 * shows the dead icon and updates scores and kill broadcasts through MapGameControl and
 * GameStatus.deadCount. WaitRevive then restores the avatar one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AvatarStatus : MonoBehaviour
{
    [SerializeField]
    private int Hp = 100;

    public GameObject LineUI;
    public GameObject deadIcon;

    public Material grey;

    public GameObject frame;
    public MapGameControl mapGameControl;
    // Start is called before the first frame update
    void Start()
    {
        // Overrides any Inspector value, so every avatar starts at 100.
        Hp = 100;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Objects tagged "Teammate" are hurt by "Enemy"; any other tag is hurt by "Teammate".
        if(this.gameObject.tag == "Teammate")
        {
            // The Hp >= 0 check ignores hits while the avatar waits to revive. The int
            // Random.Range excludes its top, so a hit costs 40 to 59: two 59s give 100 - 118 = -18
            // and kill, while two 40s leave 20.
            if (collision.collider.tag == "Enemy" && Hp >= 0)
            {
                Hp -= Random.Range(40, 60);
                if (Hp < 0)
                {
                    Dead();
                    StartCoroutine(WaitRevive());
                }
            }
            
        }
        else
        {
            if (collision.collider.tag == "Teammate" && Hp >= 0)
            {
                Hp -= Random.Range(40, 60);
                if (Hp < 0)
                {
                    Dead();
                    StartCoroutine(WaitRevive());
                }
            }
            
        }
       
    }

    private void Dead()
    {
        LineUI.GetComponent<Image>().material = grey;
        frame.GetComponent<Image>().material = grey;
        deadIcon.SetActive(true);
        // Enemy deaths share one counter across avatars: deaths 2 to 5 pick broadcasts 0 to 3, and
        // the first starts a 5 second timer that sets the counter back to 0.
        if (this.gameObject.tag == "Enemy")
        {
            GameStatus.deadCount++;
            switch (GameStatus.deadCount)
            {
                case 2:
                    mapGameControl.ChangeBroadCasts(0);
                    break;
                case 3:
                    mapGameControl.ChangeBroadCasts(1);
                    break;
                case 4:
                    mapGameControl.ChangeBroadCasts(2);
                    break;
                case 5:
                    mapGameControl.ChangeBroadCasts(3);
                    break;
            }
            if(GameStatus.deadCount == 1)
            {
                StartCoroutine(ResetDeadCount());
            }
            mapGameControl.ChangeOurS(1);
        }
        else
        {
            mapGameControl.ChangeTheirS(1);
        }
    }

    private void Revive()
    {
        LineUI.GetComponent<Image>().material = null;
        frame.GetComponent<Image>().material = null;
        deadIcon.SetActive(false);
        this.Hp = 100;
        if (this.gameObject.tag == "Enemy")
        {
            // Respawn points mirror each other in local space: (3.6, 3.6) for enemies and (-3.6,
            // -3.6) for the rest.
            this.transform.localPosition = new Vector3(3.6f, 3.6f, 0);
        }
        else
        {
            this.transform.localPosition = new Vector3(-3.6f, -3.6f, 0);
        }

    }

    IEnumerator WaitRevive()
    {
        yield return new WaitForSeconds(1f);
        this.Revive();
    }
    IEnumerator ResetDeadCount()
    {
        yield return new WaitForSeconds(5f);
        GameStatus.deadCount = 0;
    }
}
