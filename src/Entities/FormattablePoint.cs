namespace Renbevel.Mobile.Entities
{
    /// <summary>
    /// A map point whose coordinates may be missing.
    /// </summary>
    public class FormattablePoint
    {
        public FormattablePoint(float? latitude, float? longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public float? Latitude { get; }
        public float? Longitude { get; }
    }
}
