/*
 * Tests that a replay file, read in the same order ReplayManager uses, yields the expected rounds,
 * entities, attacks, resources, market rates, console logs and text dump. They also test that
 * point decimals still parse under a comma culture, and that a town's team follows whoever empties
 * its loyalty. The first two tests share Read. Test parallelization is turned off because state is
 * kept in statics.
 */
using System.Globalization;
using System.IO;
using Xunit;

// The engine stand-in and the scripts keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ReplayDataTests
{
    /// <summary>
    /// Resolved from the output directory rather than the working directory, so the data file must
    /// be copied next to the test assembly.
    /// </summary>
    public static readonly string ReplayPath = Path.Combine(System.AppContext.BaseDirectory, "data", "replay.txt");

    /// <summary>Reads the test replay as ReplayManager reads one.</summary>
    static ReplayData Read()
    {
        var replay = new ReplayData(ReplayPath);
        // Initial data is read before the actions, in the order ReplayManager follows.
        replay.ReadInitialData();
        replay.ReadActions();
        return replay;
    }

    [Fact]
    public void ReadsTheRoundsOfAReplayAsReplayManagerDoes()
    {
        ReplayData replay = Read();

        Assert.Equal(5, replay.GetRoundCount());
        Assert.Equal("Blaus", replay.teamA);
        Assert.Equal(Team.TeamA, replay.winner);
        // Internal IDs: town 1, neutral soldier 2, bases 3 and 4, then the spawned worker 5 and scout 6.
        RoundData round1 = replay.roundDataVec[1], round2 = replay.roundDataVec[2], round3 = replay.roundDataVec[3];
        EntityInfo worker = round1.entityMap[5];
        Assert.Equal(new Location(1, 1), worker.GetLocation());
        Assert.Equal(EntityType.Worker, worker.GetEntityType());
        Assert.Equal(Team.TeamA, worker.GetTeam());
        // The worker is queued in round 0 as TO_BE_BORN and first appears in round 1's entity map.
        Assert.Equal(EntityStatus.TO_BE_BORN, replay.roundDataVec[0].entitiesToBeSpawnedNextRound[5].GetStatus());
        Assert.Equal(new Location(1, 2), round2.entityMap[5].GetLocation());
        Assert.Equal(1, round2.teamBInfo.GetEntityCount(EntityType.Scout));
        // The soldier kills team B's scout with a beam, then revolts away itself.
        Assert.False(round3.entityMap.ContainsKey(6));
        Assert.Equal(EntityStatus.JUST_DIED, round3.entitiesKilledThisRound[6].GetStatus());
        Assert.Equal(0, round3.teamBInfo.GetEntityCount(EntityType.Scout));
        Assert.True(round3.entitiesKilledThisRound.ContainsKey(2));
        Assert.Equal(AttackType.Single, round3.attackList[0].attackType);
        Assert.Equal(AttackType.Impact, round3.attackList[1].attackType);
        Assert.Equal(2.0f, round3.entityMap[5].GetCarriedResources(ResourceType.Wood));
        Assert.Equal(95f, replay.roundDataVec[4].teamAInfo.GetResources(ResourceType.Wood));
        Assert.Equal(4f, replay.roundDataVec[4].marketInfo.woodToIron);
        // The expected log text keeps the space before the newline.
        Assert.Equal("R1: hola mon \n", replay.GetConsoleLogs(3, 0));
        Assert.Equal("R2: vaig al bosc \n", replay.GetConsoleLogs(5, 1));

        string text = replay.ToString();
        Assert.StartsWith("GAME REPLAY\n\nTeam A: Blaus\nTeam B: Vermells\nWinner: TeamA\n", text);
        Assert.Contains("of size [6,5] and offset [100,200]", text);
        Assert.Contains("Unit 3:\nR1: hola mon \n", text);
    }

    [Fact]
    public void ReadsPointDecimalsOnAMachineWithACommaCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Catalan formats decimals with a comma, so the 3.5 written with a point is only read
        // correctly if parsing ignores the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("ca-ES");
        try
        {
            Assert.Equal(3.5f, Read().roundDataVec[1].marketInfo.woodToIron);
        }
        finally
        {
            // The culture is restored even on failure, since it is process-wide and would leak
            // into later tests.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ATownWithNoLoyaltyLeftChangesHands()
    {
        GameConstants.Initialize();
        // Initialize runs first so that this override is not reset.
        GameConstants.INITIAL_TOWN_LOYALTY = 10;
        EntityInfo town = EntityInfo.CreateTown(new Location(0, 0), 30);
        town.TakeDamage(Team.TeamA, 10);
        // With loyalty 10, ten damage from team A takes the town for team A with health 1, so a
        // single point from team B flips it again.
        Assert.Equal((Team.TeamA, 1), (town.GetTeam(), town.GetCurrentHealth()));
        town.TakeDamage(Team.TeamB, 1);
        Assert.Equal(Team.TeamB, town.GetTeam());
        // A catapult's impact has no team: it leaves the town neutral.
        town.TakeDamage(Team.Neutral, 1);
        Assert.Equal(Team.Neutral, town.GetTeam());
    }
}
