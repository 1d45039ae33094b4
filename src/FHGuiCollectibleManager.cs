using System.Collections;
using UnityEngine;

/// <summary>
/// UI collectibles: gold coins and hearts burst out of a point and fly to their target
/// (an ICollectibleTarget), which is told when each one arrives. Positions are UI world positions.
/// </summary>
public class FHGuiCollectibleManager : SingletonMono<FHGuiCollectibleManager>
{
    public GameObject goldPrefab;
    public GameObject heartPrefab;
    public MonoBehaviour goldTarget;
    public MonoBehaviour heartTarget;
    public int explosionCount = 10;
    public float burstRadius = 0.3f;
    public float burstTime = 0.3f;
    public float flyTime = 0.6f;

    public Vector3 GetUIPos(Vector3 worldPos)
    {
        return GuiManager.instance.uiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(worldPos));
    }

    public void SpawnGoldExplosion(Vector3 pos, float side)
    {
        spawnExplosion(goldPrefab, goldTarget as ICollectibleTarget, "gold", pos, side);
    }

    public void SpawnHeartExplosion(Vector3 pos, float side)
    {
        spawnExplosion(heartPrefab, heartTarget as ICollectibleTarget, "heart", pos, side);
    }

    /// <summary>
    /// side -1 or 1 throws the burst to the left or right only; 0 throws it all around.
    /// </summary>
    private void spawnExplosion(GameObject prefab, ICollectibleTarget target, string type, Vector3 pos, float side)
    {
        for (int i = 0; i < explosionCount; i++)
        {
            float angle = Random.Range(0f, 2f * Mathf.PI);
            float x = Mathf.Cos(angle);
            if (side != 0f)
            {
                x = Mathf.Abs(x) * Mathf.Sign(side);
            }
            float r = Random.Range(0.3f, 1f) * burstRadius;
            Fly(prefab, pos, pos + new Vector3(x * r, Mathf.Sin(angle) * r, 0f), target, type);
        }
    }

    /// <summary>
    /// Clones prefab at from, moves it to via, then to the target, which is told on arrival.
    /// </summary>
    public GameObject Fly(GameObject prefab, Vector3 from, Vector3 via, ICollectibleTarget target, string type)
    {
        GameObject item = Instantiate(prefab, transform);
        item.transform.position = from;
        item.SetActive(true);
        StartCoroutine(fly(item, from, via, target, type));
        return item;
    }

    private IEnumerator fly(GameObject item, Vector3 from, Vector3 via, ICollectibleTarget target, string type)
    {
        for (float t = 0f; t < 1f; t += Time.deltaTime / burstTime)
        {
            item.transform.position = Vector3.Lerp(from, via, t);
            yield return null;
        }
        if (target != null)
        {
            Vector3 to = target.GetTargetPos(type);
            for (float t = 0f; t < 1f; t += Time.deltaTime / flyTime)
            {
                item.transform.position = Vector3.Lerp(via, to, t);
                yield return null;
            }
            target.OnReachTarget(type);
        }
        Destroy(item);
    }
}
