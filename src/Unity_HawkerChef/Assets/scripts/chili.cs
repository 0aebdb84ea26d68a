/*
 * A power-up that persists across scene loads. triggerChili starts two coroutines at once: one
 * fires four invisible bullets after a short delay. The other, one second after the trigger, moves
 * the chili back to the position it had in Awake, clears isActive and empties damagedObjects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class chili : MonoBehaviour
{
    public bool isActive;

    public GameObject powerUpObj;

    Vector2 objPos;

    public int chiliDamage = 1;

    public List<GameObject> damagedObjects = new List<GameObject>();

    public GameObject invisChilliBullet;
    int bulletVelocity = 15;
    float delayMultipler = 2;


    private void Awake()
    {
        objPos = transform.position;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {

    }

    public void triggerChili()
    {
        StartCoroutine(delayBullet(delayMultipler));

        StartCoroutine(removeFromGameScene(1f));
    }

    IEnumerator delayBullet(float waitTime)
    {
        // With the default multiplier of 2 this waits 0.12 × 2 = 0.24 s.
        waitTime = 0.12f * waitTime;
        Debug.Log("waitTime = " + waitTime);

        yield return new WaitForSeconds(waitTime);

        // Bullets go up, down, right and left relative to the chili's rotation, each with a force
        // of 15 × 100 = 1500, and are destroyed after 1 s.
        for (int i = 0; i < 4; i++)
        {
            GameObject _clone = Instantiate(invisChilliBullet, transform.position, Quaternion.identity);

            if (i == 0)
            {
                _clone.GetComponent<Rigidbody2D>().AddForce(Vector3.zero + transform.up * bulletVelocity * 100);
            }
            else if (i == 1)
            {
                _clone.GetComponent<Rigidbody2D>().AddForce(Vector3.zero - transform.up * bulletVelocity * 100);
            }
            else if (i == 2)
            {
                _clone.GetComponent<Rigidbody2D>().AddForce(Vector3.zero + transform.right * bulletVelocity * 100);
            }
            else
            {
                _clone.GetComponent<Rigidbody2D>().AddForce(Vector3.zero - transform.right * bulletVelocity * 100);
            }

            Destroy(_clone, 1f);
        }
    }

    IEnumerator removeFromGameScene(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        transform.position = objPos;
        isActive = false;
        damagedObjects.Clear();
    }
}
