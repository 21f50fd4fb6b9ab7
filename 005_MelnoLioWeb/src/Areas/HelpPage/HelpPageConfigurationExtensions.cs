using System;
using System.Collections.Concurrent;
using System.Net.Http.Headers;
using System.Web.Http;

namespace MelnoLio.Web.Areas.HelpPage
{
    /// <summary>
    /// Keeps the Help page's samples on the <see cref="HttpConfiguration"/>, one per media type.
    /// </summary>
    public static class HelpPageConfigurationExtensions
    {
        private const string SamplesKey = "MelnoLio.Web.Areas.HelpPage.SamplesForMediaType";

        /// <summary>
        /// Uses <paramref name="sample"/> as the sample of every action for the media type.
        /// </summary>
        public static void SetSampleForMediaType(this HttpConfiguration config, object sample, MediaTypeHeaderValue mediaType)
        {
            var samples = (ConcurrentDictionary<string, object>)config.Properties.GetOrAdd(SamplesKey,
                key => new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase));
            samples[mediaType.MediaType] = sample;
        }

        /// <summary>
        /// The sample set for the media type, or null.
        /// </summary>
        public static object GetSampleForMediaType(this HttpConfiguration config, MediaTypeHeaderValue mediaType)
        {
            object samples, sample;
            return config.Properties.TryGetValue(SamplesKey, out samples)
                && ((ConcurrentDictionary<string, object>)samples).TryGetValue(mediaType.MediaType, out sample) ? sample : null;
        }
    }
}
