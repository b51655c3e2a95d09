using System.Collections.Generic;
using UnityEngine;

public class WalkingFoodManager : MonoBehaviour {
    [System.Serializable]
    public class cFoodType {
        /// <summary>
        /// Container tag used to find the parent object for clones.
        /// </summary>
        public string Container;//Храним ключ для поиска контейнера в иерархии объектов
        public GameObject Object;//Храним сам шаблон объекта, который будем клонировать

        public int Count;//Храним количество необходимых для появления клонов
    };
    public List<cFoodType> FoodType = new List<cFoodType>();

    /// <summary>
    /// Beetles are grouped by creation index. For example, with 4 per group, indices 0 to 3 form
    /// group 0.
    /// </summary>
    List<WalkingFood.Beetle> PoolAllBeetles = new List<WalkingFood.Beetle>();
    int CountBeetlesInGroup = 4;

    public static WalkingFoodManager Link {
        get;
        private set;
    }

    void Awake() {
        Link = this;
    }

    // Use this for initialization
    void Start() {
        CreateWalkingFood();
    }

    void CreateWalkingFood() {
        // Counts are read before the loop so remote values apply to this creation pass.
        HandleRemoteUpdate();//Считываем значения Remote Config
        // Indices 0, 1 and 2 must be sliders, runners and beetles, to match HandleRemoteUpdate.
        for (int i = 0; i < FoodType.Count; i++)//Проходим по массиву из 3 типов еды
        {
            //Находим ссылку на нужный контейнер, для каждого типа еды (слайдеры, раннеры, беттлы).
            //Подробнее посмотрите на сцене в иерархии - там при запуске игры создаётся пустой объект сцене
            //он будет контейнерм и родителем для клонов нужного типа еды.
            Transform container = GameObject.FindGameObjectWithTag(FoodType[i].Container).transform;

            //Это небольшой костыль, чтоб очистить контейнер от случайных объектов еды,
            //вдруг такие появились на этапе разработки, к сожалению пока не понял, как можно их не добавлять в сцену.
            int countChild = container.childCount;
            // Destroy is deferred to the end of the frame, so childCount and GetChild stay stable
            // during this loop.
            for (int c = 0; c < countChild; c++) {
                Destroy(container.GetChild(c).gameObject);
            }

            for (int countObjects = 0; countObjects < FoodType[i].Count; countObjects++)//Циклом +1 создаём новый клон нужного количества еды
            {
                GameObject clone = Instantiate(FoodType[i].Object,//Из шаблонного объекта создаём клон, что мы и сделали ранее в FoodType
                                               Helper.GetRandomPointOnGameField(0.2f),//Получаем случайную точку на игровом поле
                                               FoodType[i].Object.transform.rotation,//Учитываем то, где именно мы поместили объект в редакторе
                                               container//Помещаем новый клон в иерархии, во вложенность в созданный ранее контейнер для нужного типа еды
                                               );
                clone.transform.eulerAngles = Vector3.zero;
                clone.SetActive(true);//Делаем объект активированным, что он будет двигаться и выводиться на экран, при выбранном фильтре SceneView: все объекты
                WalkingFood.Beetle beetleController = clone.GetComponent<WalkingFood.Beetle>();
                if (beetleController != null) {
                    // GroupID is the index within its own type divided by the group size, so 10
                    // beetles in groups of 4 give groups 0, 0, 0, 0, 1, 1, 1, 1, 2, 2.
                    beetleController.GroupID = countObjects / CountBeetlesInGroup;
                    PoolAllBeetles.Add(beetleController);
                    beetleController.SetActualDirection(Helper.GetRandomDirection(clone.transform));
                }
            }
        }

        //Далее убираем коллизии между всеми беттлами, чтобы они не мешали друг другу своими столкновениями.
        for (int a = 0; a < PoolAllBeetles.Count; a++) {
            // Each pair is ignored twice, in both directions. This is harmless but costs O(n²)
            // calls.
            WalkingFood.Beetle first = PoolAllBeetles[a];
            if (first == null) {
                continue;
            }
            for (int i = PoolAllBeetles.Count - 1; i >= 0; i--) {
                WalkingFood.Beetle source = PoolAllBeetles[i];
                if (first.Equals(source)) {
                    continue;
                }
                Physics.IgnoreCollision(first.Collider, source.Collider);
            }
        }

        //И связываем всех беттлов в поезд, каждый ссылается на другого, тот на другого - так складывается поезд.
        for (int g = 0; g * CountBeetlesInGroup < PoolAllBeetles.Count; g++) {
            this.RebuildBeetlesTrain(g);
        }
    }

    void OnEnable() {
        RemoteSettings.Updated += HandleRemoteUpdate;//Реагируем на обновления при получении данных Remote Settings
        SporeAI.Delegates.Behaviour_OnBeetleDeath += OnBeetleDeath;
    }

    void OnDisable() {
        RemoteSettings.Updated -= HandleRemoteUpdate;
        SporeAI.Delegates.Behaviour_OnBeetleDeath -= OnBeetleDeath;
    }

    //Обрабатываем обновления Remote Settings: обновляем значения переменной Count у каждого типа еды.
    void HandleRemoteUpdate() {
        int[] controlValue = Helper.ReadDataFromStringToInt(RemoteSettings.GetString("Sliders_CommonParams"));
        // Count is the fifth value in the remote string. Shorter data leaves the inspector value
        // unchanged.
        if (controlValue.Length > 4) {
            FoodType[0].Count = controlValue[4];
        }
        controlValue = Helper.ReadDataFromStringToInt(RemoteSettings.GetString("Runners_CommonParams"));
        if (controlValue.Length > 4) {
            FoodType[1].Count = controlValue[4];
        }
        controlValue = Helper.ReadDataFromStringToInt(RemoteSettings.GetString("Beetles_CommonParams"));
        if (controlValue.Length > 4) {
            FoodType[2].Count = controlValue[4];
        }
        // The group size can change after creation, but existing GroupIDs keep the old size.
        this.CountBeetlesInGroup = RemoteSettings.GetInt("Beetles_CountInGroup", this.CountBeetlesInGroup);
    }

    /// <summary>
    /// Links active beetles of a group in pool order, each following the previous one, with the
    /// first following nobody. A group with no active beetles respawns completely.
    /// </summary>
    private void RebuildBeetlesTrain(int groupID) {
        int index = -1;
        int count = 0;
        for (int i = 0; i < PoolAllBeetles.Count; i++) {
            WalkingFood.Beetle beetle = PoolAllBeetles[i];
            if (!beetle.gameObject.activeSelf) {
                continue;
            }
            if (beetle.GroupID != groupID) {
                continue;
            }
            if (index == -1) {
                beetle.FollowedBy = null;
            } else {
                beetle.FollowedBy = PoolAllBeetles[index];
            }
            index = i;
            count++;
        }
        if (count == 0) {
            this.RespawnAllBeetles(groupID);
        }
    }

    private void RespawnAllBeetles(int groupID) {
        for (int i = 0; i < PoolAllBeetles.Count; ++i) {
            WalkingFood.Beetle beetle = PoolAllBeetles[i];
            if (beetle.GroupID != groupID) {
                continue;
            }
            // Respawns the whole group, including any beetles that are still active.
            beetle.gameObject.SetActive(true);
            beetle.Spawn(beetle.Handler.Controller);
        }
    }

    private void OnBeetleDeath(WalkingFood.Beetle beetle) {
        this.RebuildBeetlesTrain(beetle.GroupID);
    }
}
