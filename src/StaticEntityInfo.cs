/// <summary>
/// Holds one entity type's fixed stats, read from eleven consecutive replay lines, plus a resource
/// value combining its three costs.
/// </summary>
public class StaticEntityInfo
{
    public int maxHealth;
    public int attackDamage;
    public float moveDelay;
    public float attackDelay;
    public int visionRangeSquared;
    public int minAttackRangeSquared;
    public int maxAttackRangeSquared;
    public float resourceValue;

     // Constructor to have an empty object before data is read
     public StaticEntityInfo() {}

    // Constructor from replay 
    public StaticEntityInfo(string[] replay, ref int lineIndex)
    {
        // Cost, iron and crystal feed resourceValue: cost 50, iron 2 and crystal 1 with values 1.5
        // and 3 give 50 + 3 + 3 = 56.
        int cost = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        int iron = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        int crystal = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        maxHealth = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        // Reads must follow the replay layout exactly; the attack ranges come max before min.
        maxAttackRangeSquared = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        minAttackRangeSquared = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        attackDamage = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        attackDelay = ReadingUtils.ReadNextLineAsFloat(replay, ref lineIndex);
        visionRangeSquared = ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex);
        // Read only to keep lineIndex aligned with the field after it.
        ReadingUtils.ReadNextLineAsInt(replay, ref lineIndex); // resourceCarried is unused
        moveDelay = ReadingUtils.ReadNextLineAsFloat(replay, ref lineIndex);

        // Compute resource value
        resourceValue = cost + iron * GameConstants.INITIAL_IRON_VALUE + crystal * GameConstants.INITIAL_CRYSTAL_VALUE;
    }
}
