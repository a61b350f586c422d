using UnityEngine;
using System.Xml.Serialization;

namespace AssemblyCSharp
{
	/// <summary>
	/// Описывает достижения игрока
	/// не удалять поля ни в коем случае, можно добавлять поля и типы новых достижений
	/// </summary>
	public class Achive
	{
		public static int TYPE_BONUS_SPEED = 1;//за 60 секунд суммарно 2 вида бонусов
		public static int TYPE_BONUS_MEDIC = 2;//за 60 секунд суммарно 3 вида бонусов
		public static int TYPE_BONUS_BOMB = 3;//за 60 секунд суммарно 4 вида бонусов
		public static int TYPE_KILL_WORKER = 4;//за 60 секунд Убить 4 работяг
		public static int TYPE_KILL_MANAGER = 5;//за 60 секунд Убить 4 менеджера
		public static int TYPE_KILL_SECRETARY = 6;//за 60 секунд Убить 4 секретарей
		public static int TYPE_KILL_BOSS = 7;//за 120 секунд Убить 6 Босса
		public static int TYPE_KILL_SECURITY = 8;//за 120 секунд Убить 6 секьюров
		/// <summary>
		/// Type numbers are not consecutive: viking and fired use 32 and 33 while 9 to 15 continue
		/// the sequence, so a new type needs a number not already taken.
		/// </summary>
		public static int TYPE_KILL_VIKING = 32;//за 120 секунд Убить 6 викингов
		public static int TYPE_KILL_FIRED = 33;//за 120 секунд Убить 6 уволенных
		public static int TYPE_KILL_TOTAL = 9;//за 120 секунд убить 15 различных типов кроме начальника
		public static int TYPE_GET_POINTS = 10;//получить 100000 очков арм
		public static int TYPE_LIVE_TIME = 11;//прожить 2 минуты
		public static int TYPE_BRAINS = 12;//суммарным числом за 60 секунд поубивать кучу мозгов 
		public static int TYPE_SURVIVAL_EXPERT = 13;//выбрать режим Выживалы эксперт 
		public static int TYPE_SURVIVAL_MODE = 14;//играть в режиме Выживалы
		public static int TYPE_PACIFIST = 15;//пройти 1 раунд не убивая ни одного человека
		public bool report;//нужно ли отсылать достижение на сервер 

		public int type;
		public int reportVal;
		public string name = string.Empty;
		public string code = string.Empty;

		/// <summary>
		/// report is not set here, so it stays false and reportVal stays 0 until assigned. A null
		/// name or code replaces the empty defaults.
		/// </summary>
		public Achive(string name, string code, int type)
		{
			this.name = name;
			this.code = code;
			this.type = type;
		}
	}
}
