using UnityEngine;
using System.IO;

/// <summary>
/// What the game's backend clients share: waiting between retries and the player's id.
/// </summary>
public class PelvivioBackend
{
    /// <summary>
    /// Ready once the current wait has passed; each time it says so the next wait doubles.
    /// </summary>
    public class RetryWithExponentialBackoff
    {
        const float FIRST_WAIT_SECONDS = 1f;

        float m_WaitSeconds = FIRST_WAIT_SECONDS;
        float m_ElapsedSeconds;

        public void Update( float seconds )
        {
            m_ElapsedSeconds += seconds;
        }

        public bool ReadyToRetry
        {
            get
            {
                if( m_ElapsedSeconds < m_WaitSeconds )
                    return false;
                m_ElapsedSeconds = 0;
                m_WaitSeconds *= 2;
                return true;
            }
        }
    }

    const string USER_ID_FILE = "unity_id";
    static string ms_UserId;

    // Made once for this install and kept in its data folder.
    public static string GetUnityUserId()
    {
        if( ms_UserId == null )
        {
            string path = Path.Combine( Application.persistentDataPath, USER_ID_FILE );
            if( !File.Exists( path ) )
                File.WriteAllText( path, System.Guid.NewGuid().ToString( "N" ) );
            ms_UserId = File.ReadAllText( path );
        }
        return ms_UserId;
    }
}
