/*
 * Plays a chest's open and close animations and reports the opening, by the BuildBlock's unique
 * id, one second after the open animation starts. While the chest is open it listens for the
 * loot-close event. That event plays the close animation and removes the listener. The Animator
 * and BuildBlock are fetched lazily and cached.
 */
using Survival.Building;
using UnityEngine;

public class PlayerChest : MonoBehaviour
{
    private Animator _anim;
    private BuildBlock _buildBlock;

    private Animator anim
    {
        get
        {
            if (_anim == null)
                _anim = GetComponent<Animator>();

            return _anim;
        }
    }

    private BuildBlock buildBlock
    {
        get
        {
            if (_buildBlock == null)
                _buildBlock = GetComponent<BuildBlock>();

            return _buildBlock;
        }
    }

    public void Open()
    {
        Invoke(nameof(InvokeOpen), 1);
        anim.Play("Open");
        Events.instance.AddListener<EventLootClose>(ListenerLootClose);
    }

    private void InvokeOpen()
    {
        WorldEvents.PlayerChestOpen(buildBlock.uniqueId);
    }

    public void Close()
    {
        anim.Play("Close");
        Events.instance.RemoveListener<EventLootClose>(ListenerLootClose);
    }

    private void ListenerLootClose(EventLootClose arg)
    {
        Close();
    }
}
