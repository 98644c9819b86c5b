// Stand-ins for the Unity packages that the scripts import (not the packages themselves): TMPro
// text, Cinemachine camera and noise, Visual Scripting's InspectorLabel, SerializedCollections'
// SerializedDictionary and EasyTransition's SceneTransitioner, which loads the scene through
// SceneManager (FadeEffect is a placeholder). UnityEngine.Playables and UnityEngine.Rendering are
// imported but unused: empty namespaces.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Playables { }

namespace UnityEngine.Rendering { }

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace Unity.Cinemachine
{
    public class CinemachineCamera : Behaviour
    {
    }

    public class CinemachineBasicMultiChannelPerlin : Behaviour
    {
        public float AmplitudeGain;
        public Vector3 PivotOffset;
    }
}

namespace Unity.VisualScripting
{
    public class InspectorLabelAttribute : System.Attribute
    {
        public InspectorLabelAttribute(string label) { }
    }
}

namespace AYellowpaper.SerializedCollections
{
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}

namespace PixeLadder.EasyTransition.Effects
{
    public class FadeEffect : Object
    {
    }
}

namespace PixeLadder.EasyTransition
{
    using PixeLadder.EasyTransition.Effects;
    using UnityEngine.SceneManagement;

    public class SceneTransitioner : MonoBehaviour
    {
        /// <summary>Loads the scene at the end of the frame; the effect is not played.</summary>
        public void LoadScene(string sceneName, FadeEffect effect = null) => SceneManager.LoadScene(sceneName);
    }
}
