/*
 * Spawns fish-net objects from the "AllFishNet" pool at a position, sizes them by net type and
 * power, and tints every child sprite by an id. Start registers the component in the static
 * playNetInstance and loads four net prefabs from Resources. OnEnable looks up the parent
 * transform tagged "All_FishNet" when none was assigned. showFishNet chooses the pooled item by
 * type from allFishNetName, sets its position and scale, then colours each child's SpriteRenderer.
 */
using UnityEngine;


public class playFishNetFac : MonoBehaviour
{
    /// <summary>
    /// Set in Start, which Unity runs after Awake and OnEnable, so this field stays null until this
    /// component's first frame.
    /// </summary>
    public static playFishNetFac playNetInstance;
    public Transform fishAllNet;
    public GameObject[] mc_fishNet;
    public int MAX_FISH_NET = 50;

    /// <summary>
    /// Pool item names indexed by the type passed to showFishNet, with 0 to 3 mapping to these
    /// entries in order and matching the prefab paths loaded in Start.
    /// </summary>
    string[] allFishNetName = { "fishNet2_1", "fishNet3_1", "fishNet2_2", "fishNet3_2" };

    // Use this for initialization
    void Start()
    {
        playNetInstance = this;
        // Fills the four prefab slots in the same order as allFishNetName; Resources.Load with "as
        // GameObject" leaves a slot null if no GameObject is found at that path.
        mc_fishNet = new GameObject[4];
        mc_fishNet[0] = Resources.Load("AllPrefab/prefeb_fish/fishNet2_1") as GameObject;
        mc_fishNet[1] = Resources.Load("AllPrefab/prefeb_fish/fishNet3_1") as GameObject;
        mc_fishNet[2] = Resources.Load("AllPrefab/prefeb_fish/fishNet2_2") as GameObject;
        mc_fishNet[3] = Resources.Load("AllPrefab/prefeb_fish/fishNet3_2") as GameObject;
    }

    void OnEnable()
    {
        // A transform assigned in the inspector is kept, and only an empty field triggers the tag
        // search. If no active object has the tag, FindGameObjectWithTag returns null and reading
        // .transform throws.
        if (fishAllNet == null)
        {
            fishAllNet = GameObject.FindGameObjectWithTag("All_FishNet").transform;
        }
    }

    //scale是网的比例
    public void showFishNet(int m_id, Vector3 pos, int type, int power)
    {
        // Types 0 and 1 keep 0.8 on x and y. Because power / 1000.0f is float division, type 3
        // with power 500 gives 0.3 + 0.5 * 0.5 = 0.55, and type 2 with power 1000 gives 0.5 + 0.8
        // = 1.3. z stays 1 in every case.
        Vector3 scale = new Vector3(0.8f, 0.8f, 1);
        if (type == 3)
            scale = new Vector3(0.3f + power / 1000.0f * 0.5f, 0.3f + power / 1000.0f * 0.5f, 1);

        else if (type > 1)
            scale = new Vector3(0.5f + power / 1000.0f * 0.8f, 0.5f + power / 1000.0f * 0.8f, 1);

        // The four branches run the same steps and differ only in the index used on
        // allFishNetName; the final else catches every type other than 0, 1 and 2.
        if (type == 0)
        {
            // Spawn returns the pooled Transform. Position and scale are set after spawning, so a
            // reused net gets fresh values each time.
            GameObject obj = PathologicalGames.PoolManager.Pools["AllFishNet"].Spawn(allFishNetName[type]).gameObject;
            obj.transform.position = pos;
            obj.transform.localScale = scale;
            // Iterating a Transform visits only its direct children, so sprites nested deeper are
            // not tinted.
            foreach (Transform tr in obj.transform)
            {
                SpriteRenderer netSprite = tr.GetComponent<SpriteRenderer>();
                // m_id picks one of ten colours, 0 to 9. Any other id matches no case and leaves
                // the colour as it was, which for a reused pooled net is the tint from its
                // previous spawn.
                switch (m_id)
                {
                    case 0:
                        netSprite.color = new Color32(0, 114, 28, 255);
                        break;
                    case 1:
                        netSprite.color = new Color32(220, 0, 28, 255);
                        break;
                    case 2:
                        netSprite.color = new Color32(43, 211, 0, 255);
                        break;
                    case 3:
                        netSprite.color = new Color32(0, 22, 231, 255);
                        break;
                    case 4:
                        netSprite.color = new Color32(255, 0, 129, 255);
                        break;
                    case 5:
                        netSprite.color = new Color32(22, 207, 0, 255);
                        break;
                    case 6:
                        netSprite.color = Color.grey;
                        break;
                    case 7:
                        netSprite.color = new Color32(128, 100, 255, 255);
                        break;
                    case 8:
                        netSprite.color = Color.red;
                        break;
                    case 9:
                        netSprite.color = Color.magenta;
                        break;
                }
            }
        }
        else if (type == 1)
        {
            // Type 1 takes the second pool name and keeps the same 0.8 scale as type 0, since the
            // scale branches above skip it.
            GameObject obj = PathologicalGames.PoolManager.Pools["AllFishNet"].Spawn(allFishNetName[type]).gameObject;
            obj.transform.position = pos;
            obj.transform.localScale = scale;
            foreach (Transform tr in obj.transform)
            {
                SpriteRenderer netSprite = tr.GetComponent<SpriteRenderer>();
                switch (m_id)
                {
                    case 0:
                        netSprite.color = new Color32(0, 114, 28, 255);
                        break;
                    case 1:
                        netSprite.color = new Color32(220, 0, 28, 255);
                        break;
                    case 2:
                        netSprite.color = new Color32(43, 211, 0, 255);
                        break;
                    case 3:
                        netSprite.color = new Color32(0, 22, 231, 255);
                        break;
                    case 4:
                        netSprite.color = new Color32(255, 0, 129, 255);
                        break;
                    case 5:
                        netSprite.color = new Color32(22, 207, 0, 255);
                        break;
                    case 6:
                        netSprite.color = Color.grey;
                        break;
                    case 7:
                        netSprite.color = new Color32(128, 100, 255, 255);
                        break;
                    case 8:
                        netSprite.color = Color.red;
                        break;
                    case 9:
                        netSprite.color = Color.magenta;
                        break;
                }
            }
        }
        else if (type == 2)
        {
            // Type 2 got its scale from the type > 1 branch: 0.5, plus up to 0.8 more as power
            // rises toward 1000.
            GameObject obj = PathologicalGames.PoolManager.Pools["AllFishNet"].Spawn(allFishNetName[type]).gameObject;
            obj.transform.position = pos;
            obj.transform.localScale = scale;
            foreach (Transform tr in obj.transform)
            {
                SpriteRenderer netSprite = tr.GetComponent<SpriteRenderer>();
                switch (m_id)
                {
                    case 0:
                        netSprite.color = new Color32(0, 114, 28, 255);
                        break;
                    case 1:
                        netSprite.color = new Color32(220, 0, 28, 255);
                        break;
                    case 2:
                        netSprite.color = new Color32(43, 211, 0, 255);
                        break;
                    case 3:
                        netSprite.color = new Color32(0, 22, 231, 255);
                        break;
                    case 4:
                        netSprite.color = new Color32(255, 0, 129, 255);
                        break;
                    case 5:
                        netSprite.color = new Color32(22, 207, 0, 255);
                        break;
                    case 6:
                        netSprite.color = Color.grey;
                        break;
                    case 7:
                        netSprite.color = new Color32(128, 100, 255, 255);
                        break;
                    case 8:
                        netSprite.color = Color.red;
                        break;
                    case 9:
                        netSprite.color = Color.magenta;
                        break;
                }
            }
        }
        else
        {
            // Reached for type 3, whose scale came from the first branch: 0.3, plus up to 0.5 more
            // for power up to 1000.
            GameObject obj = PathologicalGames.PoolManager.Pools["AllFishNet"].Spawn(allFishNetName[type]).gameObject;
            obj.transform.position = pos;
            obj.transform.localScale = scale;
            foreach (Transform tr in obj.transform)
            {
                SpriteRenderer netSprite = tr.GetComponent<SpriteRenderer>();
                switch (m_id)
                {
                    case 0:
                        netSprite.color = new Color32(0, 114, 28, 255);
                        break;
                    case 1:
                        netSprite.color = new Color32(220, 0, 28, 255);
                        break;
                    case 2:
                        netSprite.color = new Color32(43, 211, 0, 255);
                        break;
                    case 3:
                        netSprite.color = new Color32(0, 22, 231, 255);
                        break;
                    case 4:
                        netSprite.color = new Color32(255, 0, 129, 255);
                        break;
                    case 5:
                        netSprite.color = new Color32(22, 207, 0, 255);
                        break;
                    case 6:
                        netSprite.color = Color.grey;
                        break;
                    case 7:
                        netSprite.color = new Color32(128, 100, 255, 255);
                        break;
                    case 8:
                        netSprite.color = Color.red;
                        break;
                    case 9:
                        netSprite.color = Color.magenta;
                        break;
                }
            }
        }
    }
}
