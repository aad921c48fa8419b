using System.Collections.Generic;

namespace com.rg.RgOne
{
    /// <summary>
    /// The last server answers; RgNetwork fills each field named in an answer.
    /// </summary>
    public class Dt
    {
        private static Dt mInstance;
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
            public int n;//需要
            public int an;//拥有
        }
    }

    public class RDFhome
    {
        public int fid;
    }

    public class RDMaze
    {
        public int a;//探索度
        public int d;//获得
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
