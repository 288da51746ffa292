/*
 * On Awake, snapshots the sibling TextMesh's font and character size, then passes the TextMesh and
 * that snapshot to FontLocalisation.ApplyFontLocalisation.
 */
using UnityEngine;


namespace UniLocalisation
{
	public class LocalisedTextMeshFont : MonoBehaviour
	{
		void Awake()
		{
			m_rTextMesh = GetComponent<TextMesh>();
			// The snapshot is taken before UpdateFont runs, so the lookup gets the TextMesh's
			// values from before localisation; with no TextMesh on the object, this throws.
			m_oInitialTextMeshFontParameters.CopyFrom( m_rTextMesh );

			UpdateFont();
		}

		void	UpdateFont()
		{
			FontLocalisation.ApplyFontLocalisation( m_rTextMesh, m_oInitialTextMeshFontParameters );
		}

		private TextMesh				m_rTextMesh = null;

		private TextMeshFontParameters	m_oInitialTextMeshFontParameters = new TextMeshFontParameters();
	}

}
