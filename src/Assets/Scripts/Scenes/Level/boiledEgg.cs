/*
 * Inherits all dish selection and ingredient tracking from recipe unchanged.
 */
using UnityEngine;

public class boiledEgg : recipe
{
	
}
