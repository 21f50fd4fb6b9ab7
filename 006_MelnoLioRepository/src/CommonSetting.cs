/*
 * A bare name and value pair of strings, with no key property.
 */
namespace MelnoLio.Repository
{
    public class CommonSetting
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
