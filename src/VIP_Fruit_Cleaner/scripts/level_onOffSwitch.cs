using UnityEngine;
using System.Collections.Generic;

public class level_onOffSwitch : MonoBehaviour {

	public enum statuses{off, on};

	public statuses status;
	public bool singleUse;//deactivate the switch after user clicks once
	public List<level_onOffSwitch> connectedButtons = new List<level_onOffSwitch>();//all the connected buttons
	public List<GameObject> objectList = new List<GameObject>();//this is the list behind affected because the effect on some appeared to be instant and not animated
	/// <summary>
	/// Kept index-aligned with objectList, so toggleObjects can look up each object's original
	/// scale by the same index.
	/// </summary>
	private List<Vector2> objectScale = new List<Vector2>();
	private float duration = 0.5f;
	private bool switchEnabled = true;

	private Collider2D colliderComponent;
	private SpriteRenderer spriteRendererComponent;
	public Sprite switchOnSprite;
	public Sprite switchOffSprite;



	void Start () {
		spriteRendererComponent = GetComponent<SpriteRenderer>();
		colliderComponent = GetComponent<Collider2D>();
		if(colliderComponent == null){
			Debug.Log("level_platformSwitch: (" + this.name + ") missing collider2D");
		}
		else if(!colliderComponent.isTrigger){
			Debug.Log("level_platformSwitch: (" + this.name + ") collider2D's Is Trigger is unchecked");
		}



		//get default scale of the objects
		foreach (GameObject eachObj in objectList){
			if(eachObj != null){
				objectScale.Add(eachObj.transform.localScale);
			}
			else{
				// A placeholder for a null entry so that later indexes still line up.
				objectScale.Add(Vector2.zero);
			}
		}

		//pre-load the specified switch state before starting the level
		if(connectedButtons.Count == 0){
			if(status == statuses.off){
				spriteRendererComponent.sprite = switchOffSprite;
			}
			else{
				spriteRendererComponent.sprite = switchOnSprite;
			}
		}

		//add boxcollider because of bugged two sided boxcollider in unity2d editor
		this.gameObject.AddComponent<BoxCollider2D>();
		GetComponent<BoxCollider2D> ().isTrigger = true;
	}

	void OnTriggerEnter2D(Collider2D collider){
		if(!switchEnabled){
			return;
		}
		// Only trigger colliders tagged "ball" flip the switch.
		if(collider.tag == "ball" && collider.isTrigger){
			// Disabled first so further contacts during the same hit are ignored. A single-use
			// switch stays disabled for good; any other is re-enabled after duration.
			disableSwitch();

			toggleObjects();
			toggleButton();
			checkButtonConnections();
			if(!singleUse){
				Invoke("enableSwitch", duration);//adding a delay to the switch feature if it is not a single use case
			}
		}
	}

	private void toggleObjects(){
		for (int i = 0; i < objectList.Count; i++){
			if(objectList[i] == null){
				Debug.Log("level_onOffSwitch: missing object on toggleObject() -  this object = "+this.name);
				continue;
			}

			// An inactive object is activated at zero scale so the check below scales it up.
			if(!objectList[i].activeSelf){
				objectList[i].transform.localScale = new Vector2(0,0);
				objectList[i].SetActive(true);
			}

			// A positive x scale means the object is shown, so it shrinks. Otherwise it grows back
			// to the scale recorded in Start.
			if(objectList[i].transform.localScale.x > 0){
				Debug.Log("downscale");
				LeanTween.scale(objectList[i], Vector3.zero, duration);
			}
			else{
				Debug.Log("scale up");
				LeanTween.scale(objectList[i], objectScale[i], duration);
			}

		}
	}

	public void toggleButton(){
		if (status == statuses.off){
			status = statuses.on;
			spriteRendererComponent.sprite = switchOnSprite;
		}
		else{
			status = statuses.off;
			spriteRendererComponent.sprite = switchOffSprite;
		}
	}

	/// <summary>
	/// Connected buttons only flip their status and sprite. Their own objects are not toggled.
	/// </summary>
	private void checkButtonConnections(){
		if (connectedButtons.Count > 0){
			foreach (level_onOffSwitch button in connectedButtons){
				button.toggleButton();
			}
		}
	}

	//to deactivate the objects after the resizing is completed
	private void shrinkCompleted(GameObject targetObj){
		targetObj.SetActive(false);
	}
	private void enableSwitch(){
		switchEnabled = true;
	}
	private void disableSwitch(){
		switchEnabled = false;
	}
}
