using System.Web.Http;
using MelnoLio.Web.Areas.HelpPage;

namespace MelnoLio.Web.Areas.HelpPage
{
    /// <summary>
    /// Use this class to customize the Help Page.
    /// For example you can set a custom <see cref="System.Web.Http.Description.IDocumentationProvider"/> to supply the documentation
    /// or you can provide the samples for the requests/responses.
    /// </summary>
    public static class HelpPageConfig
    {
        /// <summary>
        /// Called from HelpPageAreaRegistration.RegisterArea. Samples set here apply to every
        /// action in the global configuration that supports the given media type.
        /// </summary>
        public static void Register(HttpConfiguration config)
        {
            // Extend the following to use a preset object directly as the sample for all actions that support a media
            // type, regardless of the body parameter or return type. The lines below avoid display of binary content.
            // The BsonMediaTypeFormatter (if available) is not used to serialize the TextSample object.
            config.SetSampleForMediaType(
                new TextSample("Binary JSON content. See http://bsonspec.org for details."),
                new System.Net.Http.Headers.MediaTypeHeaderValue("application/bson"));
        }
    }
}
