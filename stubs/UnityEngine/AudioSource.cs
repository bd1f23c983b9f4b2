// Stand-in for the Unity engine (not rebuilt): AudioSource plays a clip for its length in engine time (nothing is heard).
namespace UnityEngine
{
    public sealed partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, panStereo;
        public bool loop, mute, ignoreListenerPause;
        bool m_Playing, m_Paused;
        float m_Position, m_StartedAt, m_OneShotEnd;
        static float Now => Time.unscaledTime;

        float Position => m_Playing && !m_Paused ? m_Position + (Now - m_StartedAt) * pitch : m_Position;
        float Length => clip != null ? clip.length : 0;
        public bool isPlaying => isActiveAndEnabled && ((m_Playing && !m_Paused && clip != null && (loop || Position < Length)) || Now < m_OneShotEnd);
        public float time
        {
            get
            {
                if (!m_Playing || Length <= 0) return 0;
                var p = Position;
                return loop ? p % Length : p < Length ? p : 0;
            }
            set { m_Position = value; m_StartedAt = Now; }
        }

        public void Play() { m_Playing = true; m_Paused = false; m_Position = 0; m_StartedAt = Now; }
        public void Stop() { m_Playing = false; m_Paused = false; m_Position = 0; m_OneShotEnd = 0; }
        public void Pause() { if (m_Playing && !m_Paused) { m_Position = Position; m_Paused = true; } }
        public void UnPause() { if (m_Paused) { m_Paused = false; m_StartedAt = Now; } }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // Only the latest end time of the one-shots is kept, and volumeScale is ignored. Unity
            // mixes each one-shot at volume times volumeScale.
            if (clip != null) m_OneShotEnd = Mathf.Max(m_OneShotEnd, Now + clip.length / pitch);
        }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip; source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}
