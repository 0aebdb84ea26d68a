/*
 * Marks background props that react when a ball enters their trigger. On start it renames the
 * object after its sprite by removing the " (UnityEngine.Sprite)" text that Sprite.ToString adds,
 * and ball contacts call playSfx.
 */
using System;
using UnityEngine;

public class bgProperties : MonoBehaviour
{
  public Animation objAnime;
  public bgProperties.objAnimations objAnimation;
  public AudioSource objSfx;
  private sfxController sfxComponent;

  private void Start()
  {
    // Requires a scene object named "sfxController".
    this.sfxComponent = GameObject.Find("sfxController").GetComponent<sfxController>();
    this.name = this.GetComponent<SpriteRenderer>().sprite.ToString().Replace(" (UnityEngine.Sprite)", string.Empty);
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
      if (other.tag == "ball")
      {
        this.playSfx();
        Debug.Log("Play animation");
      }
  }

  private void playSfx()
  {
    switch (this.objAnimation)
    {
      case bgProperties.objAnimations.SaltS:
        break;
      case bgProperties.objAnimations.PepperS:
        break;
    }
  }

  public enum objAnimations
  {
    SaltS,
    PepperS,
  }
}
