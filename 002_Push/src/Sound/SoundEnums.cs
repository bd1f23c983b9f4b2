/*
 * Sound categories and fade directions, each with a NONE member.
 */
namespace Push.Sound
{
	public enum SoundType {SFX, AMBIENT, DIALOG, NONE = 11};
	public enum SoundFadeType {FADEIN, FADEOUT, NONE};
}
