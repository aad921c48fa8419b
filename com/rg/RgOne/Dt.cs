/*
 * Keeps the client's copy of server answer data in one shared object. Dt.inst holds the latest
 * value of each kind of answer, and the nested RD classes give the shape of each answer as small
 * records with short field names. These are plain fields, so a value stays until a later answer
 * overwrites it, and readers always see whatever arrived last.
 */
using System.Collections.Generic;

namespace com.rg.RgOne
{
    /// <summary>
    /// The last server answers; RgNetwork fills each field named in an answer.
    /// </summary>
    public class Dt
    {
        private static Dt mInstance;
        /// <summary>
        /// Created on the first read of inst and reused after that, so every caller shares the same
        /// fields; nothing in Dt ever clears them.
        /// </summary>
        public static Dt inst { get { if (mInstance == null) mInstance = new Dt(); return mInstance; } }

        public string mguide;//引导进度 "a,b,c,d,e"
        public int fguide;//迷宫引导
        public string dHeroName;
        public bool dShowLvUpTalk;
        public List<RDChoose.Gs> dGirls;//玩家的魔法少女
        public List<RDBuild> dBuilds;//已建的建筑
        public RDBuild dBuild;//bdata 所问的建筑
        public DNetChoose dChoose;
        public RDRewards dRewards;
        public RDMake dMake;
        public RDFhome dFhome;
        public RDMaze dMaze;
        public List<RDRewards.Ks> dItems;//玩家的道具 (i, n), 迷宫门的 bdata
        public RDCub dCub;
        public RDMgCoffee dMgCoffee;
        public string dMgCoffeers;//"1" 吃饱, "2,x,礼物id" 送礼, 其他 "0"
        public RDDorm dDorm;
        public RDDormReceive dDormReceive;
        public RDDormClothes dDormClothes;
    }

    /// <summary>迷宫出发: 开放的队伍位置数 b, 背包容量 n</summary>
    public class DNetChoose
    {
        public int b;
        public int n;
    }

    /// <summary>
    /// Only holds the nested Gs record and has no fields of its own.
    /// </summary>
    public class RDChoose
    {
        /// <summary>一个魔法少女</summary>
        public class Gs
        {
            public int i;//id
            public int t;//服装(卡牌)id
            public int l;//等级
            public int b;//亲密度等级
            public string p;
        }
    }

    /// <summary>
    /// A reward answer is a list of Ks entries, each with a kind t, an id i and a count n. Dt
    /// reuses the same record for its item list.
    /// </summary>
    public class RDRewards
    {
        public List<Ks> ks;

        public class Ks
        {
            public int t;//1 道具
            public int i;
            public int n;
        }
    }

    /// <summary>
    /// For each target i, info lists every material, giving the owned count n next to the needed
    /// count an.
    /// </summary>
    public class RDMake
    {
        public List<Ts> ts;

        public class Ts
        {
            public int i;
            public List<Info> info;
        }

        public class Info
        {
            public int i;//材料id
            public int n;//拥有
            public int an;//需要
        }
    }

    /// <summary>好友的家: 好友 id, 好友的建筑 b, 建筑事件的委托 id e</summary>
    public class RDFhome
    {
        public int fid;
        public RDBuild b;
        public int e;
    }

    /// <summary>
    /// Maze answer: the a, d and f values plus the grid cells as an ordered list.
    /// </summary>
    public class RDMaze
    {
        public int a;//探索度
        public int d;//获得
        public int f;//场地 CONFIG_FIELD id (mazestart)
        public List<Gs> gs;//格子, 第一个是起点 (mazestart)

        /// <summary>迷宫的一格: 坐标, CONFIG_MAZEGRID id i, 委托 id e (0 无), 追加的怪 m</summary>
        public class Gs
        {
            public int x;
            public int y;
            public int i;
            public int e;
            public string m;
        }
    }

    public class RDCub
    {
        public int s;//银币
    }

    public class RDMgCoffee
    {
        public int costsilver;
        public int food;
        public int cnt;
        public int flag;
        public List<Fs> fs;

        public class Fs
        {
            public int id;
            public int cid;
            public int blvl;
            public string bosom;
            public int fullness;
            public int flv;
            public int clv;
        }
    }

    public class RDDorm
    {
        public List<Ts> ts;

        public class Ts
        {
            public int i;
            public int z;
            public int l;
            public int s;
            public int b;
            public int n;
            public string q;
        }
    }

    public class RDDormReceive
    {
        public int t;
        public int b;
        public string q;
    }

    public class RDDormClothes
    {
        public List<Ts> ts;

        public class Ts
        {
            public int i;
            public int l;
            public int s;
        }
    }
}
