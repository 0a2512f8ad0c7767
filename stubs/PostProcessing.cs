// Stand-in for Unity's post-processing package (UnityEngine.Rendering.PostProcessing): the volume, its
// profile and the effect settings the scripts switch; the effects themselves are not drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
    }

    public sealed class FloatParameter : ParameterOverride<float> { }

    public class PostProcessEffectSettings : Object
    {
        public bool active = true;
    }

    public sealed class Vignette : PostProcessEffectSettings { }
    public sealed class AmbientOcclusion : PostProcessEffectSettings { }
    public sealed class ColorGrading : PostProcessEffectSettings { public FloatParameter contrast = new FloatParameter(); }
    public sealed class Bloom : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }

    public sealed class PostProcessProfile : Object
    {
        /// <summary>
        /// A new profile here already holds one of each of the four effects, while a new Unity
        /// profile holds none until they are added.
        /// </summary>
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>
        {
            new Vignette(), new AmbientOcclusion(), new ColorGrading(), new Bloom()
        };

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        PostProcessProfile volumeProfile;
        public PostProcessProfile profile { get => volumeProfile ??= new PostProcessProfile(); set => volumeProfile = value; }
    }
}
