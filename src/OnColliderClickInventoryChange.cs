/*
 * Handles a click on a collectible's 2D collider. It plays a pickup sound, spawns the inventory's
 * pick effect at the object's position, and then applies every InventoryChangeObject on the object
 * plus any checkpoint change. By default the changes wait until a coroutine has flown the object
 * toward a fixed point, with start and finish callbacks around the flight. Setting
 * ignoreItemPickAnimation applies them at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(InventoryChangeObject))]
[RequireComponent(typeof(Collider2D))]
public class OnColliderClickInventoryChange : MonoBehaviour, IPointerDownHandler
{
    private GameObject inventory;

    public bool ignoreItemPickAnimation;

    public System.Action onPickAnimationStart;
    public System.Action onPickAnimationFinish;

    private void Start()
    {
        // The inventory is looked up by tag once at Start, so an object tagged "Inventory" that
        // has a UIInventory must exist by then.
        inventory = GameObject.FindGameObjectWithTag("Inventory");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PlayDefaultSoundIfNeeded();

        GameObject go = Instantiate(inventory.GetComponent<UIInventory>().itemPickEffect, gameObject.transform.position, Quaternion.identity);
        go.AddComponent<DestroyAfterTime>();
        go.GetComponent<DestroyAfterTime>().Init(1);

        if (!ignoreItemPickAnimation)
        {
            StartCoroutine(AnimationProcess());
        }
        else
        {
            // With the pick animation skipped, the inventory changes at once, and the checkpoint
            // too where a checkpoint component exists.
            InventoryChangeObject[] changes = GetComponents<InventoryChangeObject>();

            foreach (InventoryChangeObject change in changes)
            {
                change.ChangeInventory();
            }

            if (GetComponent<OnColliderClickCheckpointChange>() != null)
            {
                GetComponent<OnColliderClickCheckpointChange>().ChangeCheckpoint();
            }
        }
    }

    private void PlayDefaultSoundIfNeeded()
    {
        // A sound component is added only when none exists, and it plays right away. On later
        // clicks that component answers the pointer down itself, and this branch is skipped.
        if (gameObject.GetComponent<OnClickSoundPlay>() == null)
        {
            gameObject.AddComponent<OnClickSoundPlay>();
            gameObject.GetComponent<OnClickSoundPlay>().sound = SimpleQuest.Instance.Inventory.defaultPickupSound;
            gameObject.GetComponent<OnClickSoundPlay>().PlaySound();
        }
    }

    private IEnumerator AnimationProcess()
    {
        // The target is the world point (0, 6, 0). The object moves 30 units per second and stops
        // once it is within 1 unit, so from the origin it travels 5 units in about 0.17 s and
        // never lands exactly on the target.
        Vector3 targetPos = 6 * Vector3.up;

        if (onPickAnimationStart != null)
        {
            onPickAnimationStart();
        }

        while (Vector3.Distance(transform.position, targetPos) >= 1)
        {
            float step = Time.deltaTime * 30.0f;
            transform.position = Vector3.MoveTowards(transform.position, targetPos, step);

            yield return null;
        }
        InventoryChangeObject[] changes = GetComponents<InventoryChangeObject>();

        foreach (InventoryChangeObject change in changes)
        {
            change.ChangeInventory();
        }

        if (GetComponent<OnColliderClickCheckpointChange>() != null)
        {
            GetComponent<OnColliderClickCheckpointChange>().ChangeCheckpoint();
        }

        if (onPickAnimationFinish != null)
        {
            onPickAnimationFinish();
        }
    }   
}
