using UnityEngine;

namespace TCore {
	/// <summary>
	/// Plays the game's sounds, each its own clip from Resources/Sounds.
	/// </summary>
	public static class SoundManager {

		public static void SoundTapAnimal () {
			Play ("tap_animal");
		}

		public static void SoundHint () {
			Play ("hint");
		}

		public static void SoundTrueAnimal () {
			Play ("true_animal");
		}

		public static void SoundGameLose () {
			Play ("game_lose");
		}

		public static void SoundScore () {
			Play ("score");
		}

		public static void SoundPhaoHoa () {
			Play ("phao_hoa");
		}

		public static void PlayClickButton () {
			Play ("click_button");
		}

		public static void PlayGameWin () {
			Play ("game_win");
		}

		public static void PlayShowPopup () {
			Play ("show_popup");
		}

		static void Play (string clip) {
			AudioSource.PlayClipAtPoint (Resources.Load<AudioClip> ("Sounds/" + clip), Vector3.zero);
		}
	}
}
