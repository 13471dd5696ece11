using UnityEngine;
using System.Collections;

/// <summary>
/// Bullet time: flies the bullet from the barrel to the hit point in slow motion and watches it
/// from just behind, then lets the hit happen and gives the view back to the player.
/// </summary>
public class BulletCamera : MonoBehaviour {
	public static BulletCamera instance;

	public Camera bulletCamera;
	public float slowTimeScale = 0.1f;
	public float flightTime = 0.15f;
	public Vector3 cameraOffset = new Vector3(0.15f, 0.05f, -0.6f);

	void Awake () {
		instance = this;
		bulletCamera.gameObject.SetActive(false);
	}

	/// <summary>
	/// showBullet is false for the shotgun's spread: the camera flies the same path with no bullet.
	/// </summary>
	public void ShowBullet (Vector3 from, Vector3 to, GameObject bulletPrefab, VoidCallback onHit, bool showBullet) {
		StartCoroutine(DoShowBullet(from, to, bulletPrefab, onHit, showBullet));
	}

	IEnumerator DoShowBullet (Vector3 from, Vector3 to, GameObject bulletPrefab, VoidCallback onHit, bool showBullet) {
		Quaternion rot = Quaternion.LookRotation(to - from);
		GameObject bullet = null;
		if (showBullet && bulletPrefab != null) {
			bullet = (GameObject)Instantiate(bulletPrefab, from, rot);
		}
		Time.timeScale = slowTimeScale;
		bulletCamera.gameObject.SetActive(true);

		// flightTime is in slowed game time: 0.15 s at a tenth of the speed shows for 1.5 s.
		for (float t = 0f; t < 1f; t += Time.deltaTime / flightTime) {
			Vector3 pos = Vector3.Lerp(from, to, t);
			if (bullet != null) {
				bullet.transform.position = pos;
			}
			bulletCamera.transform.position = pos + rot * cameraOffset;
			bulletCamera.transform.rotation = rot;
			yield return null;
		}

		onHit();
		Time.timeScale = 1f;
		bulletCamera.gameObject.SetActive(false);
		if (bullet != null) {
			Destroy(bullet);
		}
	}
}
