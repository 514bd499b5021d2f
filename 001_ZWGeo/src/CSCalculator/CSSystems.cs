namespace CSCalculator
{
    public class CS2000_15 : CSSystem { public CS2000_15() : base("CS2000/15") { } }
    public class CS2000_18 : CSSystem { public CS2000_18() : base("CS2000/18") { } }
    public class CS2000_21 : CSSystem { public CS2000_21() : base("CS2000/21") { } }
    public class CS2000_24 : CSSystem { public CS2000_24() : base("CS2000/24") { } }
    public class CS1965_1 : CSSystem { public CS1965_1() : base("CS1965/1") { } }
    public class CS1965_2 : CSSystem { public CS1965_2() : base("CS1965/2") { } }
    public class CS1965_3 : CSSystem { public CS1965_3() : base("CS1965/3") { } }
    public class CS1965_4 : CSSystem { public CS1965_4() : base("CS1965/4") { } }
    public class CS1965_5 : CSSystem { public CS1965_5() : base("CS1965/5") { } }
    public class CS1942_15 : CSSystem { public CS1942_15() : base("CS1942/15") { } }
    public class CS1942_21 : CSSystem { public CS1942_21() : base("CS1942/21") { } }
    public class CS1992 : CSSystem { public CS1992() : base("CS1992") { } }
    public class CSUTM_33 : CSSystem { public CSUTM_33() : base("UTM33") { } }
    public class CSUTM_34 : CSSystem { public CSUTM_34() : base("UTM34") { } }
    public class CSUTM_35 : CSSystem { public CSUTM_35() : base("UTM35") { } }
}
