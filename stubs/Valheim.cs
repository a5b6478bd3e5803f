// Stand-in for the game Valheim (not to be had here): only the fields and methods that VBBuild and the
// other stand-ins use. Awake and Start are where the game's own work would be; here they only do what
// the callers rely on.
using System.Collections.Generic;
using UnityEngine;

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance;
    public List<GameObject> m_items = new();

    private void Awake()
    {
        instance = this;
    }

    public GameObject GetItemPrefab(string name) => m_items.Find(item => item.name == name);
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance;
    public List<GameObject> m_prefabs = new();

    private void Awake()
    {
        instance = this;
    }

    public GameObject GetPrefab(string name) => m_prefabs.Find(prefab => prefab.name == name);
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new();

    public class ItemData
    {
        public SharedData m_shared = new();
    }

    public class SharedData
    {
        public PieceTable m_buildPieces;
    }
}

public class PieceTable : MonoBehaviour
{
    public List<GameObject> m_pieces = new();
}

public class Piece : MonoBehaviour
{
    public Requirement[] m_resources = new Requirement[0];
    public PieceCategory m_category;
    public CraftingStation m_craftingStation;

    public enum PieceCategory
    {
        Misc,
        Crafting,
        Building,
        Furniture
    }

    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount = 1;
        public bool m_recover = true;
    }
}

public class CraftingStation : MonoBehaviour
{
}

public class DropTable
{
    public List<DropData> m_drops = new();
    public int m_dropMin = 1;
    public int m_dropMax = 1;
    public float m_dropChance = 1f;

    public struct DropData
    {
        public GameObject m_item;
        public int m_stackMin;
        public int m_stackMax;
        public float m_weight;
    }
}

public class MineRock5 : MonoBehaviour
{
    public DropTable m_dropItems = new();

    private void Start()
    {
    }
}

public class DropOnDestroyed : MonoBehaviour
{
    public DropTable m_dropWhenDestroyed = new();

    private void Awake()
    {
    }
}
