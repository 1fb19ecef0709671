using UnityEngine;

[USequencerEvent("Cutscene Unlock")]
public class UnlockCutsceneEvent : USEventBase {
	
	/* PROPERTIES */

	public string m_cutsceneFilename;
		
	/* FUNCTIONS */

	// this is called when you play the sequence in the editor or at runtime
	public override void FireEvent() {

		// The key is the filename under the Cutscenes/ prefix. It is saved at once rather than
		// waiting for a later save.
		PlayerProfile.SetValue("Cutscenes/"+m_cutsceneFilename, true);

		PlayerProfile.Save();


	}

	// this is called when you scrub or move that handle
	// This will be added by default unless the user specifies to not do so in the prefs menu
	public override void ProcessEvent(float runningTime) {
	}


}
