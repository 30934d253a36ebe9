/*
 * Scrolls a tiling background by advancing its RawImage UV rect each physics step. It also drops
 * pooled decorative sprites from above the screen to below it at random intervals.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScrollingBg : MonoBehaviour
{
    float xOffset;
    
    [SerializeField] private RawImage bg;
    
    private float moveSpeed = 1920 * 0.1f;
    private float texHeight = 1920;
    public int NumTextures = 1;

    [SerializeField] private Sprite[] bgObjects;
    [SerializeField] private Transform bgSpawnField;

    private void Start ()
    {
        SetMoveSpeed(1920 * 0.05f);
        Invoke("SpawnObjects", Random.Range(1f, 3f));
	}
	
	public void SetMoveSpeed (float s)
        {
        // Converts a speed in texture pixels per second into UV units per fixed step. 96 px/s on a
        // 1920 px texture at the default 0.02 s step gives 0.001 per step, a full loop every 20 s.
        moveSpeed = 1f / texHeight * s * Time.fixedDeltaTime;
    }

    public void SetNumTextures(int num)
    {
        NumTextures = num;
        xOffset = 1f / NumTextures;
    }

    private void SpawnObjects()
    {
        // An empty sprite array returns before rescheduling, which ends the spawn loop.
        if (bgObjects.Length == 0)
            return;

        int objid = Random.Range(0, bgObjects.Length);
        // Range with int bounds excludes the maximum, so each round spawns zero or one object.
        int n = Random.Range(0, 2);

        for (int i = 0; i < n; i++)
        {
            SpriteRenderer o = ObjectPool.Spawn<SpriteRenderer>("BgObject", bgSpawnField);
            o.sprite = bgObjects[objid];
            o.transform.position = new Vector3(
                UIController.ScreenSize.x / 2 - Random.Range(0, UIController.ScreenSize.x),
                UIController.ScreenSize.y / 2 + Random.Range(0f, 3f));
            o.transform.DOMoveY(-UIController.ScreenSize.y / 2 - 2, Random.Range(1f, 1.7f)).SetSpeedBased().SetEase(Ease.Linear).OnComplete(()=>
            {
                o.Recycle();
            });
        }

        Invoke("SpawnObjects", Random.Range(3f, 10));
    }

    private void FixedUpdate ()
    {
        bg.uvRect = new Rect(bg.uvRect.x, bg.uvRect.y + moveSpeed, bg.uvRect.width, bg.uvRect.height);
        if (bg.uvRect.y >= 1)
        {
            // Wraps y back into 0..1 and flips x between 0 and xOffset. xOffset stays 0 until
            // SetNumTextures runs.
            bg.uvRect = new Rect(xOffset-bg.uvRect.x, bg.uvRect.y - 1, bg.uvRect.width, bg.uvRect.height);
        } 
	}
}
