using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A compass with computed geographical coordinates used to display info.
/// </summary>
public class PlanetaryCoordinates : MonoBehaviour
{
    public Transform playerCamera;
    public Transform player;
    public Transform planet;

    [SerializeField] private RawImage compassImage;
    [SerializeField] private TMP_Text longitude;
    [SerializeField] private TMP_Text latitude;

    /// <summary>
    /// The uvRect x offset of -angle/360 scrolls a wrapping compass texture: 90° gives -0.25.
    /// </summary>
    private void Update()
    {
        // All three references must be assigned, or the compass and text are not updated.
        if (playerCamera == null || player == null || planet == null) 
        { 
            return; 
        }

        // Get the up direction of the camera (player's local up)
        Vector3 playerUp = playerCamera.up.normalized;

        // Project the planet's up vector onto the player's local horizontal plane
        Vector3 projectedPlanetUp = Vector3.ProjectOnPlane(planet.up, playerUp).normalized;

        // Rotate image with local axis
        //https://stackoverflow.com/questions/42986228/rotation-with-respect-to-the-axis-of-a-vector
        float angle = Vector3.SignedAngle(playerCamera.forward, projectedPlanetUp, playerUp);

        // If you want to invert that compass so that the needle points to north (the planet’s up direction), simply negate the angle
        compassImage.uvRect = new Rect((-1 * angle) / 360f, 0f, 1f, 1f);

        // localPosition is relative to the player's parent, not to the planet field, so that
        // parent must sit at the planet centre.
        Vector2 latLong = GetLatLong(player.localPosition);
        longitude.text = ConvertToDMS(latLong.y);
        latitude.text = ConvertToDMS(latLong.x);
    }

    /// <summary>
    /// Convert Latitude and Longitude to deg, min, sec display.
    /// </summary>
    string ConvertToDMS(float angle)
    {
        // The sign comes first, then the size's parts, so -12.5 shows as -12° 30' 0.00''.
        string sign = angle < 0 ? "-" : "";
        angle = Mathf.Abs(angle);
        int degrees = Mathf.FloorToInt(angle);
        int minutes = Mathf.FloorToInt((angle - degrees) * 60);
        // For example, 45.5125 gives 45°, then 0.5125*60 = 30.75 gives 30', then 0.75*60 gives
        // 45.00''.
        float seconds = ((angle - degrees) * 60 - minutes) * 60;

        return sign + degrees.ToString() + "° " + minutes.ToString() + "' " + seconds.ToString("0.00") + "''";
    }

    /// <summary>
    /// Gets the lat long directions from the players position projected onto the Up of the planet. Assumes center of the planet is Vector3.zero.
    /// A dot product could also be used to get the same results to provide the look direction.
    /// return.x = lat
    /// return.y = long
    /// </summary>
    public Vector2 GetLatLong(Vector3 position)
    {
        float dist = position.magnitude;
        // The result is in -90..90. At the origin dist is 0, and 0/0 gives NaN.
        float lat = Mathf.Asin(position.y / dist) * Mathf.Rad2Deg;
        // The result is in -180..180, with 0 along +x and 90 toward +z.
        float longi = Mathf.Atan2(position.z, position.x) * Mathf.Rad2Deg;

        return new Vector2(lat, longi);
    }
}
