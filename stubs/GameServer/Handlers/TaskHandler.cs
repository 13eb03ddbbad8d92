// Stand-in for the game's server: taskHandler (src/TaskService.cs). Parameters: method, taskcode.
// A task's progress is the count of what the player did of its RuleTask.TaskCon, a condition the
// rule data names (Conditions: the requests that are that action); a level is reached at
// RuleTaskLevel.ComplateNum.
// m1 lists the tasks (SLevel = levels claimed) and the claimed star chests; m2 claims the next
// level's RuleTaskReward rows; m3 opens a star chest (3, 6, 9, 12, 15 stars) with its RuleStarGift rows.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class TaskHandler
    {
        private static readonly int[] Chests = { 3, 6, 9, 12, 15 };

        /// <summary>
        /// The conditions of the rule data (RuleTask.TaskCon, RuleSuccess.Con) as the successful requests the server
        /// counts: sending help (friendHandler m3), or an event of a house action done in one's own house (eventHandler
        /// m2, by its EventCode: MC_1 sit down, MC_2 sleep, MC_7 water).
        /// </summary>
        private static readonly Dictionary<string, string> Conditions = new Dictionary<string, string>
        {
            { "SendHelpCount", "friendhandler_3" },
            { "SitDownRestCount", "eventhandler_2_mc_1" },
            { "SleepCount", "eventhandler_2_mc_2" },
            { "WateringOwner", "eventhandler_2_mc_7" },
        };

        /// <summary>How often the player did what the condition names.</summary>
        public static int Progress(GameState s, PlayerData me, string condition)
        {
            return s.Count(me, Conditions.TryGetValue(condition, out string key) ? key : condition);
        }

        /// <summary>The RuleTaskReward rows of a task's or an achievement's level.</summary>
        public static List<RewardInfo> Rewards(GameState s, string code, int level)
        {
            return s.Rules.Table("RuleTaskReward").Where(w => w.S("Code") == code && w.I("RewardLevel") == level).Select(Rules.Reward).ToList();
        }

        public static Reply Handle(GameState s, Request r)
        {
            PlayerData me = r.Caller;
            switch (r.Method)
            {
                case 1:
                    var tasks = s.Rules.Table("RuleTask").Where(t => t.I("TaskFlag") == 1).Select(t => Task(s, me, t)).ToList();
                    return Request.Ok(tasks, new Reply { Success = true, Body = string.Join(",", me.StarChests) });
                case 2:
                {
                    JToken rule = s.Rules.Row("RuleTask", "TaskCode", r.P(1));
                    Success task = rule == null ? null : Task(s, me, rule);
                    if (task == null || task.EnableReward != 1)
                    {
                        return Request.Fail("任务未完成");
                    }
                    List<RewardInfo> rewards = Rewards(s, task.SCode, task.SLevel + 1);
                    s.Give(me, rewards);
                    me.TaskLevels[task.SCode] = task.SLevel + 1;
                    return Request.Ok(rewards);
                }
                case 3:
                {
                    int stars = r.I(1);
                    if (!Chests.Contains(stars) || me.StarChests.Contains(stars) || me.TaskLevels.Values.Sum() < stars)
                    {
                        return Request.Fail("星级不足或已领取");
                    }
                    List<RewardInfo> rewards = s.Rules.Table("RuleStarGift").Where(g => g.I("StarNum") == stars).Select(Rules.Reward).ToList();
                    s.Give(me, rewards);
                    me.StarChests.Add(stars);
                    return Request.Ok(rewards);
                }
            }
            return r.Unknown();
        }

        private static Success Task(GameState s, PlayerData me, JToken rule)
        {
            string code = rule.S("TaskCode");
            int level = me.TaskLevels.TryGetValue(code, out int l) ? l : 0;
            int done = Progress(s, me, rule.S("TaskCon"));
            JToken next = s.Rules.Table("RuleTaskLevel").FirstOrDefault(t => t.S("TaskCode") == code && t.I("TaskLevel") == level + 1);
            bool reached = level < 3 && next != null && done >= next.I("ComplateNum");
            return new Success { SId = rule.I("SuccessId"), SCode = code, SLevel = level, CompleteNum = done, EnableReward = reached ? 1 : 0, IsComplate = reached || level == 3 ? 1 : 0 };
        }
    }
}
