/*
 * Fills the stretch around the player with pickups and obstacles from the ObstaclePool and
 * ObjectPool singletons, the first time the player enters this trigger after it is enabled.
 * GameManager supplies the switches that decide which families appear, plus the rock and tornado
 * counts. The other counts, chances and ranges are set on this component. Each object gets a
 * random absolute x, usually its own current y, and the player's z plus a random offset. Most
 * families also get a random heading, and each object is placed before it is activated.
 */
using DG.Tweening;
using UnityEngine;

public class ObstacleSpawning : MonoBehaviour
{
    /// <summary>
    /// Its transform is passed to every PopFromPool call made here.
    /// </summary>
    public GameObject objectPool;
    /// <summary>
    /// Read on every trigger for the finish, spawn and per-family switches, and for the rock and
    /// tornado counts.
    /// </summary>
    public GameManager gameManager;

    // 루비
    [Header("루비")]
    public float amountOfRuby;
    /// <summary>
    /// Compared with a fresh Random.Range(0, 1) draw on each trigger: 0 never spawns rubies, and
    /// 0.25 spawns them on about a quarter of triggers.
    /// </summary>
    [Range(0f, 1f)] public float rubySpawnChance;
    /// <summary>
    /// The x bounds are absolute world x. The z bounds are an offset added to the player's z when
    /// the trigger fires, so minZ2 50 and maxZ2 80 put rubies between the player's z plus 50 and
    /// plus 80. Every other numbered min/max pair works the same way.
    /// </summary>
    public float minX2, maxX2;
    public float minZ2, maxZ2;
    private GameObject ruby;

    // 연료
    [Header("연료")]
    public float amountOfFuel;
    [Range(0f, 1f)] public float fuelSpawnChance;
    public float minX3, maxX3;
    public float minZ3, maxZ3;
    private GameObject fuel;

    // 회복템
    [Header("회복")]
    public float amountOfRepair;
    [Range(0f, 1f)] public float repairSpawnChance;
    public float minX6, maxX6;
    public float minZ6, maxZ6;
    private GameObject repair;

    // 바위 & 어두운 바위
    [Header("바위&어두운바위&빙하")]
    public int numberOfRock;
    /// <summary>
    /// These bounds place every rock whatever its variant. numberOfRock only picks the name suffix,
    /// and how many rocks spawn comes from gameManager.amountOfRock.
    /// </summary>
    public float minX, maxX;
    public float minZ, maxZ;
    private GameObject rock;

    // 씨스텍
    [Header("씨스텍")]
    public int numberOfStack;
    /// <summary>
    /// One roll decides whether a single sea stack appears; this family has no count field.
    /// </summary>
    [Range(0f, 1f)] public float stackSpawnChance;
    public float minX7, maxX7;
    public float minZ7, maxZ7;
    private GameObject seaStack;

    // 갈매기
    [Header("갈매기")]
    public float amountOfSeagull;
    public float minX4, maxX4;
    public float minZ4, maxZ4;
    private GameObject seagull;

    // 갈매기떼
    [Header("갈매기떼")]
    public float amountOfSeagulls;
    public float minX5, maxX5;
    public float minZ5, maxZ5;
    private GameObject seagulls;

    // 토네이도
    [Header("토네이도")]
    public float minX8, maxX8;
    public float minZ8, maxZ8;
    private GameObject tornado;

    // 난파선
    [Header("난파선")]
    public float amountOfWreck;
    [Range(0f, 1f)] public float wreckSpawnChance;
    public float minX12, maxX12;
    public float minZ12, maxZ12;
    private GameObject wreck;

    // 산
    [Header("산")]
    public int numberOfMountain;
    /// <summary>
    /// Gates a single mountain per trigger, rolled only while gameManager.mountainSpawnTrig is on.
    /// </summary>
    [Range(0f, 1f)] public float mountainkSpawnChance;
    public float minX9, maxX9;
    public float minZ9, maxZ9;
    private GameObject mountain;

    // 빙산
    [Header("빙산")]
    public int numberOfGlacierMountain;
    /// <summary>
    /// Rolled only while gameManager.glacierSpawnTrig is on, which is the same switch that turns
    /// rocks into Glacier variants.
    /// </summary>
    [Range(0f, 1f)] public float glacierMountainkSpawnChance;
    public float minX11, maxX11;
    public float minZ11, maxZ11;
    private GameObject glaciermountain;

    // 독수리
    [Header("독수리")]
    public float amountOfEagle;
    public float minX10, maxX10;
    public float minZ10, maxZ10;
    private GameObject eagle;

    // 붉은 바위
    [Header("붉은 바위")]
    public int numberOfRedRock;
    /// <summary>
    /// Loop bound for red rocks, while numberOfRedRock sets how many variants exist. Because the
    /// bound is a float, 2.5 still gives three rocks (i = 0, 1, 2), and 0 gives none.
    /// </summary>
    public float amountOfRedRock;
    public float minX15, maxX15;
    public float minZ15, maxZ15;
    private GameObject rRock;

    // 스핑크스
    [Header("스핑크스")]
    public float amountOfSphinx;
    [Range(0f, 1f)] public float sphinxSpawnChance;
    public float minX16, maxX16;
    public float minZ16, maxZ16;
    private GameObject sphinx;

    // 피라미드
    [Header("피라미드")]
    public int numberOfPhyramid;
    /// <summary>
    /// Pyramid count; numberOfPhyramid only picks among Phyramid1 to PhyramidN.
    /// </summary>
    public float amountOfPhyramid;
    [Range(0f, 1f)] public float phyramidSpawnChance;
    public float minX17, maxX17;
    public float minZ17, maxZ17;
    private GameObject phyramid;

    // 열기구
    [Header("열기구")]
    public int numberOfBalloon = 6;
    /// <summary>
    /// Balloon names run from Balloon1 to BalloonN, where N is numberOfBalloon; the default of 6
    /// applies unless the Inspector sets another value.
    /// </summary>
    public float amountOfBalloon;
    public float minX18, maxX18;
    public float minZ18, maxZ18;
    private GameObject balloon;

    // 불덩이
    [Header("불덩이")]
    public float amountOfFireball;
    /// <summary>
    /// Only x and z come from these ranges, because the fireball height is fixed at 50.
    /// </summary>
    public float minX19, maxX19;
    public float minZ19, maxZ19;
    private GameObject fireball;

    // 볼케이노
    [Header("볼케이노")]
    public float amountOfVolcano;
    /// <summary>
    /// Rolled only under gameManager.fireballSpawnTrig, since volcanoes have no switch of their
    /// own.
    /// </summary>
    [Range(0f, 1f)] public float volcanoSpawnChance;
    public float minX20, maxX20;
    public float minZ20, maxZ20;
    private GameObject volcano;

    // 보물상자
    [Header("보물상자")]
    public float amountOfTreasure;
    /// <summary>
    /// Like ruby, fuel and repair, treasure needs no GameManager switch and is taken from
    /// ObjectPool rather than ObstaclePool.
    /// </summary>
    [Range(0f, 1f)] public float treasureSpawnChance;
    public float minX14, maxX14;
    public float minZ14, maxZ14;
    private GameObject treasure;

    // Private Variables
    private Vector3 posVector;      // 위치값 
    private Vector3 rotVector;      // 각도값 
    private float xAXIS;            // x값 
    private float yAXIS;            // y값 
    private float zAXIS;            // z값 
    private float yANGLE;           // 각도 
    /// <summary>
    /// Redrawn before each chance comparison, so every family rolls on its own.
    /// </summary>
    private float randomPoint;      // 확률
    private string m_Name;          // 오브젝트 이름 

    /// <summary>
    /// Set on the first qualifying entry and cleared in OnEnable, so the spawner fires at most once
    /// per activation but can fire again after it is re-enabled.
    /// </summary>
    private bool spawned;

    void OnEnable()
    {
        spawned = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // If the game has finished or obstacleSpawn is off, spawned stays false, so a later
            // entry in the same activation can still spawn.
            if (!spawned && !gameManager.finishGame && gameManager.obstacleSpawn)
            {
                spawned = true;


                // 바위들
                if (gameManager.rockSpawnTrig)
                {
                    // The rock count comes from GameManager, not from numberOfRock.
                    for (int i = 0; i < gameManager.amountOfRock; i++)
                    {
                        // Dark rocks win over glaciers, and glaciers win over the basic rocks, so
                        // with both switches on only DRock names are used.
                        if (gameManager.darkRockSpawnTrig)
                        {
                            // The int overload of Random.Range excludes its max, so numberOfRock 3
                            // yields DRock1, DRock2 or DRock3.
                            m_Name = "DRock" + Random.Range(1, numberOfRock + 1);
                        }
                        else if (gameManager.glacierSpawnTrig)
                        {
                            m_Name = "Glacier" + Random.Range(1, numberOfRock + 1);
                        }
                        else
                        {
                            m_Name = "BRock" + Random.Range(1, numberOfRock + 1);
                        }
                        // The pool is looked up by name, so each generated name must match a
                        // pooled object name.
                        rock = Singleton<ObstaclePool>.Instance.PopFromPool(m_Name, objectPool.transform);
                        xAXIS = Random.Range(minX, maxX);
                        zAXIS = Random.Range(minZ, maxZ);
                        posVector.x = xAXIS;
                        // Keeps the pooled object's current height, so each prefab's own y is
                        // preserved.
                        posVector.y = rock.transform.position.y;
                        // Uses the player's z at the moment of entry: a player at z 400 with zAXIS
                        // 120 puts the rock at z 520.
                        posVector.z = other.transform.position.z + zAXIS;
                        // Rocks are moved and turned with zero-duration DOTween tweens, while the
                        // other families assign their position directly.
                        rock.transform.DOMove(posVector, 0f);
                        // Float overload, so the yaw can be any value from 0 to 350 inclusive.
                        yANGLE = Random.Range(0f, 350f);
                        rotVector.x = 0;
                        rotVector.y = yANGLE;
                        rotVector.z = 0;
                        rock.transform.DOLocalRotate(rotVector, 0f);
                        rock.SetActive(true);
                    }
                }

                // 씨스텍
                if (gameManager.seaStackSpawnTrig)
                {
                    randomPoint = Random.Range(0.0f, 1f);

                    // A single roll and no loop: at most one sea stack per trigger.
                    if (stackSpawnChance > randomPoint)
                    {
                        m_Name = "SeaStack" + Random.Range(1, numberOfStack + 1);
                        seaStack = Singleton<ObstaclePool>.Instance.PopFromPool(m_Name, objectPool.transform);
                        xAXIS = Random.Range(minX7, maxX7);
                        zAXIS = Random.Range(minZ7, maxZ7);
                        posVector.x = xAXIS;
                        posVector.y = seaStack.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        seaStack.transform.position = posVector;
                        // Int overload, so the yaw is a whole number of degrees from 0 to 339.
                        yAXIS = Random.Range(0, 340);
                        // The pitch is fixed at -90 while only the yaw varies.
                        rotVector.x = -90;
                        rotVector.y = yAXIS;
                        rotVector.z = 0;
                        seaStack.transform.DORotate(rotVector, 0f);

                        seaStack.SetActive(true);
                    }
                }

                // 루비
                randomPoint = Random.Range(0.0f, 1f);

                // One roll gates the whole batch, so either all amountOfRuby rubies appear or none
                // do.
                if (rubySpawnChance > randomPoint)
                {
                    // Rubies are not rotated, so they keep whatever rotation they had when taken
                    // from the pool.
                    for (int i = 0; i < amountOfRuby; i++)
                    {
                        ruby = Singleton<ObjectPool>.Instance.PopFromPool("Ruby", objectPool.transform);
                        xAXIS = Random.Range(minX2, maxX2);
                        zAXIS = Random.Range(minZ2, maxZ2);
                        posVector.x = xAXIS;
                        posVector.y = ruby.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        ruby.transform.position = posVector;

                        ruby.SetActive(true);
                    }
                }

                // 연료
                randomPoint = Random.Range(0.0f, 1f);

                if (fuelSpawnChance > randomPoint)
                {
                    for (int j = 0; j < amountOfFuel; j++)
                    {
                        fuel = Singleton<ObjectPool>.Instance.PopFromPool("Fuel", objectPool.transform);
                        xAXIS = Random.Range(minX3, maxX3);
                        zAXIS = Random.Range(minZ3, maxZ3);
                        posVector.x = xAXIS;
                        posVector.y = fuel.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        fuel.transform.position = posVector;

                        fuel.SetActive(true);
                    }
                }

                // 회복템
                randomPoint = Random.Range(0.0f, 1f);

                if (repairSpawnChance > randomPoint)
                {
                    for (int j = 0; j < amountOfRepair; j++)
                    {
                        repair = Singleton<ObjectPool>.Instance.PopFromPool("Repair", objectPool.transform);
                        xAXIS = Random.Range(minX6, maxX6);
                        zAXIS = Random.Range(minZ6, maxZ6);
                        posVector.x = xAXIS;
                        posVector.y = repair.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        repair.transform.position = posVector;

                        repair.SetActive(true);
                    }
                }

                // 갈매기들
                if (gameManager.seagullSpawnTrig)
                {
                    // Single seagulls have no chance roll: they spawn whenever the switch is on.
                    for (int i = 0; i < amountOfSeagull; i++)
                    {
                        seagull = Singleton<ObstaclePool>.Instance.PopFromPool("Seagull", objectPool.transform);
                        xAXIS = Random.Range(minX4, maxX4);
                        zAXIS = Random.Range(minZ4, maxZ4);
                        posVector.x = xAXIS;
                        posVector.y = seagull.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        seagull.transform.position = posVector;
                        yAXIS = Random.Range(0, 340);
                        rotVector.x = 0;
                        rotVector.y = yAXIS;
                        rotVector.z = 0;
                        seagull.transform.DORotate(rotVector, 0f);
                        seagull.SetActive(true);
                    }

                    // Flocks share the seagull switch and also skip the chance roll, so both
                    // groups appear together.
                    for (int i = 0; i < amountOfSeagulls; i++)
                    {
                        seagulls = Singleton<ObstaclePool>.Instance.PopFromPool("Seagulls", objectPool.transform);
                        xAXIS = Random.Range(minX5, maxX5);
                        zAXIS = Random.Range(minZ5, maxZ5);
                        posVector.x = xAXIS;
                        posVector.y = seagulls.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        seagulls.transform.position = posVector;
                        yAXIS = Random.Range(0, 340);
                        rotVector.x = 0;
                        rotVector.y = yAXIS;
                        rotVector.z = 0;
                        seagulls.transform.DORotate(rotVector, 0f);
                        seagulls.SetActive(true);
                    }
                }

                // 토네이도
                if (gameManager.tornadoSpawnTrig)
                {
                    randomPoint = Random.Range(0.0f, 1f);
                    // Both the chance and the count for tornadoes come from GameManager.
                    if (gameManager.tornadoSpawnChance > randomPoint)
                    {
                        for (int i = 0; i < gameManager.amountOfTornado; i++)
                        {
                            // The variant priority is sand, then sea, then fire, with the plain
                            // tornado only when none of these is set.
                            if (gameManager.sandTornadoSpawn)
                            {
                                tornado = Singleton<ObstaclePool>.Instance.PopFromPool("SandTornado", objectPool.transform);
                            }
                            else if (gameManager.seaTornadoSpawn)
                            {
                                tornado = Singleton<ObstaclePool>.Instance.PopFromPool("SeaTornado", objectPool.transform);
                            }
                            else if (gameManager.fireTornadoSpawn)
                            {
                                tornado = Singleton<ObstaclePool>.Instance.PopFromPool("FireTornado", objectPool.transform);
                            }
                            else
                            {
                                tornado = Singleton<ObstaclePool>.Instance.PopFromPool("Tornado", objectPool.transform);
                            }

                            xAXIS = Random.Range(minX8, maxX8);
                            zAXIS = Random.Range(minZ8, maxZ8);
                            posVector.x = xAXIS;
                            posVector.y = tornado.transform.position.y;
                            posVector.z = other.transform.position.z + zAXIS;
                            tornado.transform.position = posVector;

                            // The tornado is activated only after placement. Tornado's OnEnable
                            // starts its coroutine, which later tweens x from this position toward
                            // the player.
                            tornado.SetActive(true);

                        }
                    }
                }

                // 난파선
                if (gameManager.levelNum == 1 && gameManager.reachedBoss)
                {
                    // The wreck roll happens only in level 1 after reachedBoss is set.
                    randomPoint = Random.Range(0.0f, 1f);
                    if (wreckSpawnChance > randomPoint)
                    {
                        for (int j = 0; j < amountOfWreck; j++)
                        {
                            wreck = Singleton<ObstaclePool>.Instance.PopFromPool("Wreck", objectPool.transform);
                            xAXIS = Random.Range(minX12, maxX12);
                            zAXIS = Random.Range(minZ12, maxZ12);
                            posVector.x = xAXIS;
                            posVector.y = wreck.transform.position.y;
                            posVector.z = other.transform.position.z + zAXIS;
                            wreck.transform.position = posVector;
                            yAXIS = Random.Range(0, 340);
                            // The fixed -32 pitch tilts every wreck by the same amount, and only
                            // the yaw varies.
                            rotVector.x = -32;
                            rotVector.y = yAXIS;
                            rotVector.z = 0;
                            wreck.transform.DORotate(rotVector, 0f);
                            wreck.SetActive(true);
                        }
                    }
                }

                // 산
                if (gameManager.mountainSpawnTrig)
                {
                    randomPoint = Random.Range(0.0f, 1f);

                    if (mountainkSpawnChance > randomPoint)
                    {
                        // A single mountain, with its variant chosen from Mountain1 to MountainN.
                        m_Name = "Mountain" + Random.Range(1, numberOfMountain + 1);
                        mountain = Singleton<ObstaclePool>.Instance.PopFromPool(m_Name, objectPool.transform);
                        xAXIS = Random.Range(minX9, maxX9);
                        zAXIS = Random.Range(minZ9, maxZ9);
                        posVector.x = xAXIS;
                        posVector.y = mountain.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        mountain.transform.position = posVector;
                        yAXIS = Random.Range(0, 340);
                        rotVector.x = 0;
                        rotVector.y = yAXIS;
                        rotVector.z = 0;
                        mountain.transform.DORotate(rotVector, 0f);
                        mountain.SetActive(true);
                    }
                }

                // 빙산
                if (gameManager.glacierSpawnTrig)
                {
                    randomPoint = Random.Range(0.0f, 1f);

                    if (glacierMountainkSpawnChance > randomPoint)
                    {
                        m_Name = "GlacierMountain" + Random.Range(1, numberOfGlacierMountain + 1);
                        glaciermountain = Singleton<ObstaclePool>.Instance.PopFromPool(m_Name, objectPool.transform);
                        xAXIS = Random.Range(minX11, maxX11);
                        zAXIS = Random.Range(minZ11, maxZ11);
                        posVector.x = xAXIS;
                        posVector.y = glaciermountain.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        glaciermountain.transform.position = posVector;
                        yAXIS = Random.Range(0, 340);
                        // Keeps the glacier mountain's current local x angle, so its own tilt
                        // survives and only the yaw changes.
                        rotVector.x = glaciermountain.transform.localRotation.eulerAngles.x;
                        rotVector.y = yAXIS;
                        rotVector.z = 0;
                        glaciermountain.transform.DORotate(rotVector, 0f);
                        glaciermountain.SetActive(true);
                    }
                }

                // 독수리
                if (gameManager.eagleSpawnTrig)
                {
                    for (int i = 0; i < amountOfEagle; i++)
                    {
                        eagle = Singleton<ObstaclePool>.Instance.PopFromPool("Eagle", objectPool.transform);
                        xAXIS = Random.Range(minX10, maxX10);
                        zAXIS = Random.Range(minZ10, maxZ10);
                        posVector.x = xAXIS;
                        posVector.y = eagle.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        eagle.transform.position = posVector;
                        yAXIS = Random.Range(0, 340);
                        rotVector.x = 0;
                        rotVector.y = yAXIS;
                        rotVector.z = 0;
                        eagle.transform.DORotate(rotVector, 0f);
                        eagle.SetActive(true);
                    }
                }

                // 붉은 바위
                if (gameManager.redRockSpawnTrig)
                {
                    // Red rocks have no chance roll; they spawn amountOfRedRock times whenever the
                    // switch is on.
                    for (int i = 0; i < amountOfRedRock; i++)
                    {
                        m_Name = "RRock" + Random.Range(1, numberOfRedRock + 1);
                        rRock = Singleton<ObstaclePool>.Instance.PopFromPool(m_Name, objectPool.transform);
                        xAXIS = Random.Range(minX15, maxX15);
                        zAXIS = Random.Range(minZ15, maxZ15);
                        posVector.x = xAXIS;
                        posVector.y = rRock.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        rRock.transform.position = posVector;
                        // Like the rocks above, red rocks use a float yaw and a zero-duration
                        // local rotation tween.
                        yANGLE = Random.Range(0f, 350f);
                        rotVector.x = 0;
                        rotVector.y = yANGLE;
                        rotVector.z = 0;
                        rRock.transform.DOLocalRotate(rotVector, 0f);
                        rRock.SetActive(true);
                    }
                }

                // 스핑크스&피라미드
                if (gameManager.sphinxPhyramidSpawnTrig)
                {
                    randomPoint = Random.Range(0.0f, 1f);

                    // Sphinx and pyramids share one switch but roll separately, so a trigger can
                    // give neither, one or both.
                    if (sphinxSpawnChance > randomPoint)
                    {
                        sphinx = Singleton<ObstaclePool>.Instance.PopFromPool("Sphinx", objectPool.transform);
                        xAXIS = Random.Range(minX16, maxX16);
                        zAXIS = Random.Range(minZ16, maxZ16);
                        posVector.x = xAXIS;
                        posVector.y = sphinx.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        sphinx.transform.position = posVector;
                        yAXIS = Random.Range(0, 340);
                        rotVector.x = 0;
                        rotVector.y = yAXIS;
                        rotVector.z = 0;
                        sphinx.transform.DORotate(rotVector, 0f);
                        sphinx.SetActive(true);
                    }
                }

                if (gameManager.sphinxPhyramidSpawnTrig)
                {
                    randomPoint = Random.Range(0.0f, 1f);

                    // One roll gates the whole pyramid batch, and each pyramid in it picks its own
                    // variant.
                    if (phyramidSpawnChance > randomPoint)
                    {
                        for (int i = 0; i < amountOfPhyramid; i++)
                        {
                            m_Name = "Phyramid" + Random.Range(1, numberOfPhyramid + 1);
                            phyramid = Singleton<ObstaclePool>.Instance.PopFromPool(m_Name, objectPool.transform);
                            xAXIS = Random.Range(minX17, maxX17);
                            zAXIS = Random.Range(minZ17, maxZ17);
                            posVector.x = xAXIS;
                            posVector.y = phyramid.transform.position.y;
                            posVector.z = other.transform.position.z + zAXIS;
                            phyramid.transform.position = posVector;
                            yAXIS = Random.Range(0, 340);
                            // The pitch is fixed at -90 as for sea stacks, with a random
                            // whole-degree yaw.
                            rotVector.x = -90;
                            rotVector.y = yAXIS;
                            rotVector.z = 0;
                            phyramid.transform.DORotate(rotVector, 0f);
                            phyramid.SetActive(true);
                        }
                    }
                }

                // 열기구
                if (gameManager.hotAirballoonSpawnTrig)
                {
                    for (int i = 0; i < amountOfBalloon; i++)
                    {
                        // Balloons get no rotation, so they keep their pooled rotation.
                        m_Name = "Balloon" + Random.Range(1, numberOfBalloon + 1);
                        balloon = Singleton<ObstaclePool>.Instance.PopFromPool(m_Name, objectPool.transform);
                        xAXIS = Random.Range(minX18, maxX18);
                        zAXIS = Random.Range(minZ18, maxZ18);
                        posVector.x = xAXIS;
                        posVector.y = balloon.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        balloon.transform.position = posVector;
                        balloon.SetActive(true);
                    }
                }

                // 불덩이
                if (gameManager.fireballSpawnTrig)
                {
                    for (int i = 0; i < amountOfFireball; i++)
                    {
                        fireball = Singleton<ObstaclePool>.Instance.PopFromPool("Fireball", objectPool.transform);
                        xAXIS = Random.Range(minX19, maxX19);
                        zAXIS = Random.Range(minZ19, maxZ19);
                        posVector.x = xAXIS;
                        // The height is fixed at 50 instead of the pooled y, so fireballs start
                        // high above the scene.
                        posVector.y = 50;
                        posVector.z = other.transform.position.z + zAXIS;
                        fireball.transform.position = posVector;
                        // Int overloads give a pitch of 55 to 64 and a yaw of 170 to 189. A yaw
                        // near 180 points the forward axis toward -z, and the pitch tips it
                        // downward.
                        rotVector.x = Random.Range(55, 65);
                        rotVector.y = Random.Range(170, 190);
                        rotVector.z = 0;
                        fireball.transform.DORotate(rotVector, 0f);
                        fireball.SetActive(true);
                    }
                }

                // 볼케이노
                if (gameManager.fireballSpawnTrig)
                {
                    // Volcanoes reuse the fireball switch, with their own chance roll.
                    randomPoint = Random.Range(0.0f, 1f);

                    if (volcanoSpawnChance > randomPoint)
                    {
                        for (int i = 0; i < amountOfVolcano; i++)
                        {
                            volcano = Singleton<ObstaclePool>.Instance.PopFromPool("Volcano", objectPool.transform);
                            xAXIS = Random.Range(minX20, maxX20);
                            zAXIS = Random.Range(minZ20, maxZ20);
                            posVector.x = xAXIS;
                            posVector.y = volcano.transform.position.y;
                            posVector.z = other.transform.position.z + zAXIS;
                            volcano.transform.position = posVector;
                            // The volcano yaw is drawn from 0 to 269 only.
                            yAXIS = Random.Range(0, 270);
                            rotVector.x = 0;
                            rotVector.y = yAXIS;
                            rotVector.z = 0;
                            volcano.transform.DORotate(rotVector, 0f);
                            volcano.SetActive(true);
                        }
                    }
                }

                // 보물
                randomPoint = Random.Range(0.0f, 1f);

                // Treasure has no switch and only this roll gates it, so it can appear in any
                // area.
                if (treasureSpawnChance > randomPoint)
                {
                    for (int j = 0; j < amountOfTreasure; j++)
                    {
                        treasure = Singleton<ObjectPool>.Instance.PopFromPool("TreasureChest", objectPool.transform);
                        xAXIS = Random.Range(minX14, maxX14);
                        zAXIS = Random.Range(minZ14, maxZ14);
                        posVector.x = xAXIS;
                        posVector.y = treasure.transform.position.y;
                        posVector.z = other.transform.position.z + zAXIS;
                        treasure.transform.position = posVector;

                        treasure.SetActive(true);
                    }
                }
            }
        }
    }
}
