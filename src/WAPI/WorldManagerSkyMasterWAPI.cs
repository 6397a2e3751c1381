using UnityEngine;
namespace WAPI {
    /// <summary>
    /// Scene-wide weather state packed into Vector4 fields, with each component's meaning given in
    /// the trailing comments.
    /// </summary>
    public class WorldManagerSkyMasterWAPI : MonoBehaviour {
        public int sampleWeather = 0;
        public Artngame.SKYMASTER.SkyMasterManager skyManager;
        public bool debugMode = false;
        ulong m_changeMask = 0;
       [SerializeField]
        private bool m_worldAPIActive = true;


        [SerializeField]
        private System.DateTime m_gameTime;

        [SerializeField]
        private GameObject m_playerObject = null;

        [SerializeField]
        private Vector4 m_latLon;

        [SerializeField]
        private Vector3 m_sceneGroundCenter = Vector3.zero;


        [SerializeField]
        private Vector3 m_sceneCenter = Vector3.zero;


        [SerializeField]
        private Vector3 m_sceneSize = Vector3.zero;

        [SerializeField]
        private Vector4 m_seaData;//height, intensity, wind speed, waveheight

        /// <summary>
        /// Every sound channel starts at volume 1, while the other weather vectors start at zero.
        /// </summary>
        [SerializeField]
        private Vector4 m_soundVolumes = new Vector4(1f, 1f, 1f, 1f);//wind/thunder/rain/environment

        [SerializeField]
        private Vector4 m_windData = new Vector4(0f, 0f, 0f, 0f);//speed, direction XYZ

        /// <summary>
        /// Without SerializeField this private field is neither saved with the scene nor shown in
        /// the inspector, unlike its neighbours.
        /// </summary>
        private Vector4 m_tempAndHumidity = new Vector4(0f, 0f, 0f, 0f);

        [SerializeField]
        private Vector4 m_cloudData = new Vector4(0f, 0f, 0f, 0f);//cloudyness, thickness, type, reserved

        [SerializeField]
        private Vector4 m_fogData = new Vector4(0f, 0f, 0f, 0f);//fog density, intensity, ambience, ground fog density

        [SerializeField]
        private Vector4 m_rainData = new Vector4(0f, 0f, 0f, 0f);//rain intensity

        [SerializeField]
        private Vector4 m_haildata = new Vector4(0f, 0f, 0f, 0f);//density, radius, intensity

        [SerializeField]
        private Vector4 m_snowData = new Vector4(0f, 0f, 0f, 0f);//density, type, intensity

        [SerializeField]
        private Vector4 m_thunderData = new Vector4(0f, 0f, 0f, 0f);//density, bolt radius, intensity, a waaaay thunder

        [SerializeField]
        private Vector4 m_seasonData = new Vector4(0f, 0f, 0f, 0f);//precipitation index, winter index, random override, reserved

        //defined by WEATHERAPI. when not avaialble computed by desire weather ambience
        [SerializeField]
        private Vector4 m_moonData = new Vector4(0f, 0f, 0f, 0);//phase index, jewish phase index, horizon angle, position angle

        /// <summary>
        /// When the world API is active the mask is cleared first, so the check below sees zero and
        /// lat/lon is overwritten with (1,1,1,1); when inactive, the existing mask decides.
        /// </summary>
        private void test() {
                if ( m_worldAPIActive) {
                    m_changeMask = 0;          
                }
                if (m_changeMask == 0) {
                    m_latLon = new Vector4(1, 1, 1, 1);
                }
        }
        //maximum 12 hours in game speed
        public float timeSpeed = 1f;
        public float startTime = 9f;

        public float cloudTransitionSpeed = 5f;

        public bool revertToSunnyWeather = true;
    }
}
