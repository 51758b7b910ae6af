/*
 * Generates and tracks the current goal: GenerateQuest picks a quest type and builds one or two
 * QuestGoal entries whose sizes scale with the level, summing a time limit from them. Player asks
 * IsValid and then DoQuest for each kill, which raises the matching goal's count. GameManager
 * polls IsCompleted every frame and reads TimeLimit and the totals for the HUD. The goals list is
 * replaced on every GenerateQuest, so progress never carries across goals.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIRINO.AngryCubeSticks
{
    [System.Serializable]
    public class QuestGoal
    {
        public int amountRequired;
        public EnemyType enemyRequired;
        private int m_curAmount;

        public int CurAmount
        {
            get
            {
                return m_curAmount;
            }
            set
            {
                // The count is clamped to 0 through amountRequired, so extra kills never push
                // progress past the target.
                m_curAmount = Mathf.Clamp(value, 0, amountRequired);
            }
        }

        public QuestGoal(int _amountRequired, EnemyType _enemyRequired)
        {
            amountRequired = _amountRequired;
            enemyRequired = _enemyRequired;
            m_curAmount = 0;
        }

        public bool IsValid(EnemyType _enemyRequired)
        {
            return enemyRequired == _enemyRequired;
        }

        public bool IsCompleted()
        {
            return m_curAmount >= amountRequired;
        }
    }

    public class QuestManager : Singleton<QuestManager>
    {
        public int timeStep = 5;
        public QuestType type;
        public int minStep;
        public int maxStep;
        public List<QuestGoal> questGoals;
        public string description;

        private int m_timeLimit;

        public int TotalAmountRequired
        {
            get
            {
                // A null or empty goal list totals 0.
                if (questGoals != null && questGoals.Count > 0)
                {
                    int total = 0;
                    for (int i = 0; i < questGoals.Count; i++)
                    {
                        total += questGoals[i].amountRequired;
                    }
                    return total;
                }
                else
                {
                    return 0;
                }
            }
        }

        public int TotalCurrentAmount
        {
            get
            {
                if (questGoals != null && questGoals.Count > 0)
                {
                    int total = 0;
                    for (int i = 0; i < questGoals.Count; i++)
                    {
                        total += questGoals[i].CurAmount;
                    }
                    return total;
                }
                else
                {
                    return 0;
                }
            }
        }

        public int TimeLimit
        {
            get
            {
                return m_timeLimit;
            }
            set
            {
                m_timeLimit = value;
            }
        }

        public void GenerateQuest(int level)
        {
            // The time limit is rebuilt from zero, since Kill_Specific adds to it per goal.
            m_timeLimit = 0;
            type = Helper.GetRandomEnum<QuestType>();
            questGoals = new List<QuestGoal>();

            int amount = 0;
            EnemyType enemy = EnemyType.Monster_01;
            QuestGoal goal = null;

            switch (type)
            {
                case QuestType.Kill_All:
                    // Kill_All makes one goal; with minStep 2, maxStep 5 and level 3 the amount is
                    // 6, 9 or 12, and at timeStep 5 an amount of 9 gives 45 seconds.
                    amount = UnityEngine.Random.Range(minStep, maxStep) * level;
                    // For Kill_All, IsValid and DoQuest accept any enemy, whatever type is drawn
                    // here.
                    enemy = Helper.GetRandomEnum<EnemyType>();
                    m_timeLimit = amount * timeStep;
                    goal = new QuestGoal(amount, enemy);
                    questGoals.Add(goal);
                    break;
                case QuestType.Kill_Specific:
                    // Integer Range(1, 3) yields 1 or 2, the number of goals.
                    int step = UnityEngine.Random.Range(1, 3);
                    for (int i = 0; i < step; i++)
                    {
                        amount = UnityEngine.Random.Range(minStep, maxStep) * level;
                        // A second goal redraws until its amount differs from the first, unless
                        // min, max and level allow only one amount.
                        while (i != 0 && questGoals[i - 1].amountRequired == amount && maxStep - minStep > 1 && level != 0)
                        {
                            amount = UnityEngine.Random.Range(minStep, maxStep) * level;
                        }
                        enemy = Helper.GetRandomEnum<EnemyType>();
                        // The second goal also redraws its enemy type until it differs from the
                        // first, so the two goals never share a type.
                        while (i != 0 && questGoals[i - 1].enemyRequired == enemy)
                        {
                            enemy = Helper.GetRandomEnum<EnemyType>();
                        }
                        // The time limit is the sum over goals; amounts 4 and 6 with timeStep 5
                        // give 50.
                        m_timeLimit += amount * timeStep;
                        goal = new QuestGoal(amount, enemy);
                        questGoals.Add(goal);
                    }
                    break;
            }
        }

        public bool IsValid(Enemy enemy)
        {
            // Kill_Specific accepts an enemy whose type matches any goal; any other quest type
            // returns false.
            switch (type)
            {
                case QuestType.Kill_All:
                    return true;
                case QuestType.Kill_Specific:
                    for (int i = 0; i < questGoals.Count; i++)
                    {
                        if (questGoals[i].IsValid(enemy.type))
                        {
                            return true;
                        }
                    }
                    break;
            }
            return false;
        }

        public void DoQuest(Enemy enemy, System.Action onDoQuest = null)
        {
            // Only enemies already marked dead are counted.
            if (enemy.IsDead)
            {
                switch (type)
                {
                    case QuestType.Kill_All:
                        // GenerateQuest gives Kill_All exactly one goal, at index 0.
                        questGoals[0].CurAmount++;
                        onDoQuest?.Invoke();
                        break;
                    case QuestType.Kill_Specific:
                        for (int i = 0; i < questGoals.Count; i++)
                        {
                            if (questGoals[i].IsValid(enemy.type))
                            {
                                // Since the two goals differ in type, a kill raises at most one
                                // goal, and the callback fires once per raised goal.
                                questGoals[i].CurAmount++;
                                onDoQuest?.Invoke();
                            }
                        }
                        break;
                }
            }
        }

        public bool IsCompleted()
        {
            bool isCompleted = false;
            int countComplete = 0;
            for (int i = 0; i < questGoals.Count; i++)
            {
                if (questGoals[i].IsCompleted())
                {
                    countComplete++;
                }
            }
            // All goals must be complete; an empty list counts as complete.
            if (countComplete >= questGoals.Count)
            {
                isCompleted = true;
            }
            return isCompleted;
        }
    }
}
