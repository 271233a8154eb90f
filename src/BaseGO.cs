/*
 * Base behaviour giving subclasses a shared integer state field.
 */
using UnityEngine;

public class BaseGO : MonoBehaviour {

	protected int state;
}
