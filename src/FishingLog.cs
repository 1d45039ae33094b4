/*
 * Keeps a per-session record of play: gold and ruby spent, experience gained, the gun used, how
 * many times each skill was used, and each fish caught with its bet.
 */
using System.Collections.Generic;

public class FishGetData
{
    public string fishID;
    public int bet;
}

public class SingleLog  {
    public  int gold_use;
    public int ruby_use;
    public int exp_got;
    public int gun_use;
    public Dictionary<string, object> skill_use ;
    public List<FishGetData> fishes_got;
    public SingleLog(int gunID)
    {
        this.gold_use = 0;
        this.ruby_use = 0;
        this.exp_got = 0;
        this.gun_use = gunID;
        fishes_got = new List<FishGetData>();
        skill_use = new Dictionary<string, object>();
    }


    public  void LogUseSkill(UseSkillState skillState, int rubyConsume)
    {
        // The key is the skill's enum number as text, so the same skill always maps to the same
        // key.
        string id_skill = ((int)skillState).ToString();
        if (skill_use.ContainsKey(id_skill))
        {
            // Values are stored as boxed ints, so they are unboxed, incremented and stored again.
            skill_use[id_skill] = (int)skill_use[id_skill] + 1;
        }
        else
        {
            skill_use.Add(id_skill, 1);
        }
        // Ruby spent is added each time, even for a skill already seen.
        ruby_use += rubyConsume;

    }

    public  void  LogShoot(int goldConsume, int exp)
    {
        gold_use += goldConsume;
        exp_got += exp;
    }
    public  void LogGetFish(List<FHFish> listFishes)
    {
        foreach (FHFish fish in listFishes)
        {
            // The config id is turned into a string by concatenation with an empty string.
            string fishID = fish.configFish.id + "";
            FishGetData fishData = new FishGetData();
            fishData.fishID = fishID;
            fishData.bet = fish.betMultiplier;
            // Each fish adds its own entry, so catching the same kind twice adds two entries.
            fishes_got.Add(fishData);
        }

    }

}
