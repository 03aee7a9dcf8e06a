/*
 * Handles contact: an AI-tagged object spawns the effect, hides the first child and the AI object,
 * then calls the game manager's Complete two seconds later; any other non-Street object is
 * parented under the first child, loses its collider and adds 5 points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class collection : MonoBehaviour
{
    public int currentScore;
    public Text scoreText;
    public gameManagerScript gameManageer;
    public GameObject partical;
    public AudioSource audioS;
    public AudioClip collectionClip;

    // Start is called before the first frame update
    void Start()
    {
        currentScore = 0;
        scoreText.text = currentScore.ToString();
    }

    private void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "AI")
        {
            Instantiate(partical, transform.position, transform.rotation);
            transform.GetChild(0).gameObject.SetActive(false);
            col.gameObject.SetActive(false);
            StartCoroutine(gameover());
        }
        else
        {
            if (col.gameObject.tag == "Street")
                return;
            audioS.PlayOneShot(collectionClip);
            col.transform.parent = transform.GetChild(0);
            // With its box collider off, the carried item stops colliding as it rides along.
            col.transform.GetComponent<BoxCollider>().enabled = false;
            currentScore = currentScore + 5;
            scoreText.text = currentScore.ToString();
        }
    }
    
    IEnumerator gameover()
    {
        // Complete runs two seconds after the crash, unless this object is deactivated first,
        // which stops the coroutine.
        yield return new WaitForSeconds(2);
        gameManageer.Complete();
    }

}
