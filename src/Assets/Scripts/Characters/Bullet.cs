/*
 * The arrow moves by raycast each frame, so hits between frames are still caught. Its damage is
 * read once from the shooting weapon when it is fired.
 */
using UnityEngine;

// A shot arrow: flies straight on from the bow and hurts the animal it hits, then goes back to the pool.
public class Bullet : MonoBehaviour
{
    private const float SPEED = 80f;
    private const float MAX_DISTANCE = 150f;

    private string arrowName;
    private float damage;
    private float distance;
    private bool isMove;

    public void StartMove(Transform from, string arrowName)
    {
        this.arrowName = arrowName;
        // Damage is at least 1, so a weapon attack of 0 still deals 1.
        this.damage = Mathf.Max(1, MyPlayer.instance.GetShootingWeaponStat(StatEnum.ATTACK));
        this.distance = 0f;
        transform.position = from.position;
        transform.rotation = from.rotation;
        gameObject.SetActive(true);
        isMove = true;
    }

    private void Update()
    {
        if (!isMove)
        {
            return;
        }

        float step = SPEED * Time.deltaTime;
        // The ray covers only this frame's travel, for example 80 × 0.02 s = 1.6 units, so nothing
        // in the path is skipped.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, step);
        // RaycastAll returns hits unordered; after sorting, the nearest valid collider is the one
        // hit.
        System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        foreach (var hit in hits)
        {
            if (hit.collider.isTrigger || hit.collider.CompareTag("Player") || hit.collider.CompareTag("PlayerPet"))
            {
                continue;
            }
            transform.position = hit.point;
            MyPlayer.instance.Attack(hit.transform, damage, arrowName);
            Stop();
            return;
        }

        transform.position += transform.forward * step;
        distance += step;
        // After 150 units, about 1.9 s at 80 per second, the arrow goes back to the pool without a
        // hit.
        if (distance >= MAX_DISTANCE)
        {
            Stop();
        }
    }

    private void Stop()
    {
        isMove = false;
        PullObjects.Return(gameObject);
    }
}
