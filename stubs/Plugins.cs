// Stand-ins for what the scripts name but can't be had here: Unity's SceneManagement namespace and
// the Google Play Games plug-in's namespaces (nothing in them is called: the scripts use Unity's
// Social API, stood in for in UnityEngine.cs), the CameraShake asset and the MotionBlur image effect.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
}

namespace GooglePlayGames
{
}

namespace GooglePlayGames.BasicApi
{
}

namespace Thinksquirrel.CShake
{
    // Shake() gives the camera a short, fading random offset, added after the camera script has
    // placed it for the frame.
    public class CameraShake : MonoBehaviour
    {
        private const float Amount = 0.2f;
        private const float Duration = 0.3f;
        private static readonly System.Random random = new System.Random();
        private float timeLeft;

        public void Shake()
        {
            timeLeft = Duration;
        }

        void LateUpdate()
        {
            if (timeLeft > 0)
            {
                timeLeft = Mathf.MoveTowards(timeLeft, 0, Time.deltaTime);
                float reach = Amount * timeLeft / Duration;
                transform.position = transform.position + new Vector3(Offset(reach), Offset(reach), Offset(reach));
            }
        }

        private static float Offset(float reach)
        {
            return (float)(random.NextDouble() * 2 - 1) * reach;
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    // An image effect of the renderer: here only its strength, and enabled from Behaviour.
    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount;
    }
}
