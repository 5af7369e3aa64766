/*
 * Scrolls a four-layer background: front clouds, back clouds, front city and back city. Start
 * creates a left and a right sprite object for each layer, one width apart. Each frame every layer
 * moves left at its own fraction of speed, and a tile that has passed -width jumps two widths
 * right, so each pair keeps the view covered.
 */
using UnityEngine;

public class ParallaxSc : ParallaxBase
{
  public Sprite cloudFrontSprite;
  public Sprite cloudBackSprite;
  public Sprite cityFrontSprite;
  public Sprite cityBackSprite;

  private GameObject cloudFrontLeft;
  private GameObject cloudFrontRight;
  private GameObject cloudBackLeft;
  private GameObject cloudBackRight;
  private GameObject cityFrontLeft;
  private GameObject cityFrontRight;
  private GameObject cityBackLeft;
  private GameObject cityBackRight;

  private float width;
  /// <summary>
  /// Base step in world units per frame, not scaled by frame time. The layer factors turn it into
  /// 0.3, 0.15, 0.1 and 0.05 units per frame.
  /// </summary>
  private float speed;

	// Use this for initialization
	void Start ()
  {
    // 64 * 2.4 gives 153.6, so the right tiles start at x 153.6.
    width = 64 * 2.4f; // one width of texture, that equal to 2 screens.
    speed = 0.5f;
    
    cloudFrontLeft = new GameObject("cloudFrontLeft");
    cloudFrontLeft.AddComponent<SpriteRenderer>().sprite = cloudFrontSprite;
    // The layers sit at z -0.5, 60, 70 and 80, and the larger a layer's z, the slower it scrolls.
    cloudFrontLeft.transform.position = new Vector3(0, -86, -0.5f);
    
    cloudFrontRight = new GameObject("cloudFrontRight");
    cloudFrontRight.AddComponent<SpriteRenderer>().sprite = cloudFrontSprite;
    cloudFrontRight.transform.position = new Vector3(width, -86, -0.5f);
    
    cloudBackLeft = new GameObject("cloudBackLeft");
    cloudBackLeft.AddComponent<SpriteRenderer>().sprite = cloudBackSprite;
    cloudBackLeft.transform.position = new Vector3(0, 30, 60f);
    
    cloudBackRight = new GameObject("cloudBackRight");
    cloudBackRight.AddComponent<SpriteRenderer>().sprite = cloudBackSprite;
    cloudBackRight.transform.position = new Vector3(width, 30, 60f);
    
    cityFrontLeft = new GameObject("cityFrontLeft");
    cityFrontLeft.AddComponent<SpriteRenderer>().sprite = cityFrontSprite;
    cityFrontLeft.transform.position = new Vector3(0, -65, 70f);
    
    cityFrontRight = new GameObject("cityFrontRight");
    cityFrontRight.AddComponent<SpriteRenderer>().sprite = cityFrontSprite;
    cityFrontRight.transform.position = new Vector3(width, -65, 70f);
    
    cityBackLeft = new GameObject("cityBackLeft");
    cityBackLeft.AddComponent<SpriteRenderer>().sprite = cityBackSprite;
    cityBackLeft.transform.position = new Vector3(0, -70, 80f);
    
    cityBackRight = new GameObject("cityBackRight");
    cityBackRight.AddComponent<SpriteRenderer>().sprite = cityBackSprite;
    cityBackRight.transform.position = new Vector3(width, -70, 80f);
  }

  protected override void AnimateOnUpdate()
  {
    cloudFrontLeft.transform.position += Vector3.left * speed * 0.6f;
    cloudFrontRight.transform.position += Vector3.left * speed * 0.6f;
    
    // Example: a tile at -153.7 moves by 307.2 to 153.5, while its partner sits at -0.1, so the
    // gap between them stays 153.6.
    if (cloudFrontLeft.transform.position.x < -width)
      cloudFrontLeft.transform.position += Vector3.right * width * 2;
    
    if (cloudFrontRight.transform.position.x < -width)
      cloudFrontRight.transform.position += Vector3.right * width * 2;
    
    cloudBackLeft.transform.position += Vector3.left * speed * 0.3f;
    cloudBackRight.transform.position += Vector3.left * speed * 0.3f;
    
    if (cloudBackLeft.transform.position.x < -width)
      cloudBackLeft.transform.position += Vector3.right * width * 2;
    
    if (cloudBackRight.transform.position.x < -width)
      cloudBackRight.transform.position += Vector3.right * width * 2;
    
    cityFrontLeft.transform.position += Vector3.left * speed * 0.2f;
    cityFrontRight.transform.position += Vector3.left * speed * 0.2f;
    
    if (cityFrontLeft.transform.position.x < -width)
      cityFrontLeft.transform.position += Vector3.right * width * 2;
    
    if (cityFrontRight.transform.position.x < -width)
      cityFrontRight.transform.position += Vector3.right * width * 2;
    
    cityBackLeft.transform.position += Vector3.left * speed * 0.1f;
    cityBackRight.transform.position += Vector3.left * speed * 0.1f;
    
    if (cityBackLeft.transform.position.x < -width)
      cityBackLeft.transform.position += Vector3.right * width * 2;
    
    if (cityBackRight.transform.position.x < -width)
      cityBackRight.transform.position += Vector3.right * width * 2;
  }
}
