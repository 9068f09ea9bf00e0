/*
 * Holds the puzzle's audio clips as Inspector references, with several alternatives for a valid
 * block placement.
 */
using UnityEngine;

public class PuzzleSoundsRef : MonoBehaviour {

	public AudioClip clic;
    public AudioClip destroyBlockCell;
    public AudioClip usingItem;
    public AudioClip cancelPutBlockOnGrid;
    public AudioClip[] validPutBlockOnGrid;
}
