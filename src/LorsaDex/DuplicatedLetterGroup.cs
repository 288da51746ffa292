/*
 * On Awake, rebuilds each listed letter's duplicateLetters to hold every other letter of this
 * group, so Letter placement checks can compare the letters against each other.
 */
using UnityEngine;

namespace LorsaDex {
public class DuplicatedLetterGroup: MonoBehaviour {

	// Attributes
	
	public Letter[] letters;
	
  // Methods
	void Awake() {
		for( int i=0; i<letters.Length; ++i ) {
			Letter letter = letters[i];
			letter.duplicateLetters.Clear();
			for( int j=0; j<letters.Length; ++j ) {
				if( i == j ) {
					continue;
				}
				letter.duplicateLetters.Add(letters[j]);
			}
		}
	}
}

}
