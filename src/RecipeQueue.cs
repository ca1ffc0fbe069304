/*
 * Maps each stage number to its ordered list of recipe indices.
 */
using System.Collections.Generic;

public class RecipeQueue {
   private static List<int> stageOneRecipes = new List<int> { 0, 1 };
   private static List<int> stageTwoRecipes = new List<int> { 2, 3 };
   private static List<int> stageThreeRecipes = new List<int> { 4, 5 };

   /// <summary>
   /// Stages 0–2 return the shared static lists themselves, so changes made by callers persist; any
   /// other stage returns null.
   /// </summary>
   public static List<int> getQueueForStage(int stageNum) {
        switch (stageNum) {
            case 0:
                return stageOneRecipes;
            case 1:
                return stageTwoRecipes;
            case 2:
                return stageThreeRecipes;
            default:
                return null;
        }
   }
}
