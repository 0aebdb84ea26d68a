/*
 * Makes the object rise and then removes it. Start schedules destruction for delaySec + 1.5 s and
 * starts delayFire, which waits delaySec and then raises speed from 0 to 3. Update moves the
 * object up by speed units per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class destroyedObjIcon : MonoBehaviour
{
    public float delaySec;

    int speed;

    float duration = 3.0f;


    int newSpeed = 3;

    bool alphaCountDown;


    float objAlpha = 1.0f;
    float alphaDecreaseSpeed = 0.5f;


    public bool triggerFade;

    // Start is called before the first frame update
    void Start()
    {

		StartCoroutine(delayFire(delaySec));

        Destroy(gameObject, 1.5f + delaySec);
    
    }

    // Update is called once per frame
    void Update()
    {
       
        transform.position += Vector3.up * speed * Time.deltaTime;
        
    }

    IEnumerator delayFire(float delaySec){


		yield return new WaitForSeconds(delaySec);
		speed = newSpeed;
    }
}
