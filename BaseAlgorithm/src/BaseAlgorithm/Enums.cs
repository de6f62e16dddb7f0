namespace BaseAlgorithm
{
    /// <summary>
    /// Dispatch rules for BaseCustomComparer. ASC/DESC and E/L (earliest/latest), MIN/MAX and S/L
    /// (shortest/longest) pairs sort the same key both ways.
    /// </summary>
    public enum TAlgorithmSortType
    {
        alEDD, alLDD, alMINSETUP, alMAXSETUP, alSPT, alLPT,
        alPRODORPRIASC, alPRODORPRIDESC, alREMOPASC, alREMOPDESC,
        alItemCode1ASC, alItemCode1DESC, alItemCode2ASC, alItemCode2DESC, alItemCode3ASC, alItemCode3DESC,
        alItemCode4ASC, alItemCode4DESC, alItemCode5ASC, alItemCode5DESC,
        alItemGroupCodeASC, alItemGroupCodeDESC, alItemProductGroupASC, alItemProductGroupDESC,
        alItemUserDefField1ASC, alItemUserDefField1DESC, alItemUserDefField2ASC, alItemUserDefField2DESC,
        alItemUserDefField3ASC, alItemUserDefField3DESC, alItemUserDefField4ASC, alItemUserDefField4DESC,
        alItemUserDefField5ASC, alItemUserDefField5DESC, alItemUserDefField6ASC, alItemUserDefField6DESC,
        alItemUserDefField7ASC, alItemUserDefField7DESC, alItemUserDefField8ASC, alItemUserDefField8DESC,
        alItemUserDefField9ASC, alItemUserDefField9DESC, alItemUserDefField10ASC, alItemUserDefField10DESC,
        alItemUserDefField11ASC, alItemUserDefField11DESC, alItemUserDefField12ASC, alItemUserDefField12DESC,
        alItemUserDefField13ASC, alItemUserDefField13DESC, alItemUserDefField14ASC, alItemUserDefField14DESC,
        alItemUserDefField15ASC, alItemUserDefField15DESC, alItemUserDefField16ASC, alItemUserDefField16DESC
    }

    /// <summary>Whether an operation's output is handed on in lots (lvEnable, lvAuto) or whole.</summary>
    public enum ELotValuePolicy { lvDisable, lvEnable, lvAuto }

    /// <summary>
    /// Where a candidate's resource sets come from. H and E (the old check-box values) and
    /// prpGroupOnly use the operation's sets; the two prp...Pairs values use the machine's.
    /// </summary>
    public enum EProdResourcePolicy { H, E, prpMachineProdResourcePairs, prpMergedPairs, prpGroupOnly }

    public enum EJobSplittingPolicy { jsDisable, jsEnable }

    /// <summary>What a CandidateUsageClass supply is: another job's output, stock, or a document.</summary>
    public enum TCandidateType { ctJob, ctInventoryOnHand, ctDocument }
}
