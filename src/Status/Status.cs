namespace Status
{
    /// <summary>
    /// Ordered best to worst; code comparing ranks depends on this order.
    /// </summary>
    public enum Condition
    {
        Stellar,    //ascendent - unreachable except w/ perfect gear OR buzzless
        Fine,	    //100% - excellent
        Decent,	    //suffering a minor injury OR more than 3/4 combat effective
        Marginal,	//suffering a MAJOR injury OR half combat effective
        Poor,	    //suffering a grave injury OR 1/4 combat effective
        Wretched,	//severe injury OR 1/10 combat effective
        InPeril,	//grave injury
        Dying   	//t>0
    }

    public enum Hunger
    {
        Full,
        Fine,
        Hungry,
        Famished,
        Starving
    }

    /// <summary>
    /// Ordered best to worst like Condition; thresholds in comments describe each rank.
    /// </summary>
    public enum ObjCondition
    {               //"unbroken" if icondupgradable and above decent OR undyable
        Mint,       //literally anything blessed... also unbroken
        Excellent,  //condition is greater than 2/3
        Good,       //condition is greater than 5/8
        Decent,     //condition is greater than 1/2
        Usable,     //condition is positive
        Rough,      //condition is 1/8 positive
        Bad,        //condition is 8 under 0
        Broken      //condition is over 8 under 0
    }
}
