using System.Collections.Generic;

/// <summary>
/// Static definition of one achievement. Lookups index the manager's list by (int)Name, so that
/// list must follow the order of eType.
/// </summary>
[System.Serializable]
public class Achievement
{
    /// <summary>
    /// The position of each value is used as an index and the name is used in save keys. Reordering
    /// breaks lookups; renaming orphans saved progress.
    /// </summary>
    public enum eType {
        Socializer, //Заинтерисовался, поделился в соц сетях
        Critic, //Оставил отзыв о приложении
        Follower, //Заходил 2 дня подряд
        Exterminator, //Убил монстра
        Monstercrafter, //Купил все скины игроку
        Executor, //Выполнил квест 
        Devourer, //Съел еды
        Victim_of_worm, //Съеден червем на локации
        Victim_of_ball, //Съеден спайкболлом на локации
        Victim_of_peers, //Съеден врагом
        Organic_guru, //Собрал биологический стиль
        Techno_guru, //Собрал технологический стиль
        Fan, //Купил что либо за реальные деньги
        Watcher, //Посмотрел рекламу за вознаграждение
        Pro_survivor, //Победил в режиме Выживание
        Pro_scavenger, //Победил в режиме Обыскиватель
        Stoic, //Пережил определенное количество минут в режиме Выживание
        Sprinter, //Увеличил параметры скорости
        Athlete, //Увеличил параметры здоровья
        Wrestler, //Увеличил параметры урона
        Virtuoso, //Использовал способность
        Mason, //Получил определенное кол-во баффов
        Rambler, //Набежал определенное растояние
        Treasure_hunter, //Открыл бонусный сундук
        Masochist, //Получил определенный урон
        Sadist, //Нанес определенное количество урона
        Undying, //Восстановил здоровье
        Trader, //Обменял на первом уровне доступного апа несколько раз 
        Goliath, //Убил монстра более сильного, чем ты
        David, //Убил монстра на 3 уровня ниже
    };

    public eType Name;
    public string Description;
    /// <summary>
    /// Each entry is the CompletedSteps threshold for one level. The count of entries is the number
    /// of levels.
    /// </summary>
    public List<int> LevelValue = new List<int>(); //Количество шагов к выполнению на каждом уровне
    /// <summary>
    /// Progress is clamped to this value. A value of 1 marks a single-step achievement with no
    /// levels.
    /// </summary>
    public int MaximumValue = 1; //Максимальное число очков прохода

    public UnityEngine.Sprite Icon;

    public int GetMaxLevel()
    {
        return LevelValue.Count;
    }
}
