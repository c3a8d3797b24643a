using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks every bird it has spawned, so that group commands such as Freeze, Song and Solid reach
/// the whole tower.
/// </summary>
public class StackSpawner : MonoBehaviour
{
    [SerializeField]
    private Transform trSpawnPos;

    private Transform trSpawner;

    private DropBase readyBird;
    private List<DropBase> listSpawnBase = new List<DropBase>();

    public  void    Init()
    {
        if (listSpawnBase.Count > 0)
        {
            foreach (var item in listSpawnBase)
            {
                MWPoolManager.DeSpawn(item.transform);
            }
        }

        listSpawnBase.Clear();
    }

    /// <summary>
    /// The finale prefab replaces the requested name when isFinal is set. Each spawn adds the bird
    /// to the list, and DeSpawn takes it out again.
    /// </summary>
    public  DropBase    Spawn(string name, bool isFinal)
    {
        if (isFinal == true)
        {
            name = CommonDefine.INGAME_FINAL_BIRD_NAME;
        }

        // The bird spawns under the swinging spawn point. OnBirdDropStart moves it under the
        // spawner when it drops, so it stops following the swing.
        readyBird = MWPoolManager.Spawn(name, trSpawnPos, -1.0f).GetComponent<DropBase>();
        // A pooled bird comes back with the listeners of its last round; they are dropped first.
        readyBird.Clear();
        readyBird.OnDropStart += OnBirdDropStart;
        readyBird.Spawn();

        listSpawnBase.Add(readyBird);

        return readyBird;
    }

    public  void    DeSpawn(DropBase bird)
    {
        bird.OnDropStart -= OnBirdDropStart;
        listSpawnBase.Remove(bird);
        MWPoolManager.DeSpawn(bird.transform);
    }

    public  void    FreezeAll()
    {
        foreach (var item in listSpawnBase)
        {
            item.Freeze();
        }
    }

    public  void    SongAll()
    {
        foreach (var item in listSpawnBase)
        {
            item.Song();
        }
    }

    public  void    SolidBirds()
    {
        foreach (var item in listSpawnBase)
        {
            item.Solid();
        }
    }

    private void    OnBirdDropStart(DropBase target)
    {
        // The handler unhooks itself, so the reparenting happens once per drop.
        target.transform.SetParent(trSpawner);
        target.OnDropStart -= OnBirdDropStart;
    }

    private void    Awake()
    {
        trSpawner = gameObject.transform;
    }
}
