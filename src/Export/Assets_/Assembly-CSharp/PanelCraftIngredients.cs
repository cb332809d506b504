/*
 * Ingredient list and craft controls for the selected recipe. SetTemplate stores the recipe and
 * resets the multiplier to 1. SetChild then sizes the scroll content, fills pooled row objects and
 * hides the rest. UpdateValue enables the craft and multiplier buttons by asking the player's
 * inventory whether the recipe can be crafted at the current and next multiplier. Crafting plays a
 * sprite-swap coroutine on the craft button; tutorial quests can loop that animation as a hint.
 * Only the last started routine is tracked.
 */
using System.Collections;
using System.Collections.Generic;
using Survival.Interface.Game.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Interface.Game.Craft
{
    public class PanelCraftIngredients : MonoBehaviour
    {
        public PanelCraft craft;
        public Text textMultiplyCount;
        public Button btnCraft;
        public Button btnMultiplyAdd;
        public Button btnMultiplyDec;
        public Button btnMultiplyMax;
        /// <summary>
        /// Height in UI units given to each ingredient row when sizing the content rect.
        /// </summary>
        const float TemplateHight = 60f;
        short multiply = 1;
        public RectTransform panelContentRectTransform;
        public RectTransform panelTemplateRectTransform;

        /// <summary>
        /// Pool of row objects, created on demand by GetChild and reused for later recipes.
        /// </summary>
        List<PanelCraftIngredientTemplate> childObject = new List<PanelCraftIngredientTemplate>();

        RecipeTemplate selectRecipe;

        public Sprite[] CraftButtonAnimationtSprites;
        public Image CraftImage;

        private Animator _btnCraftAnimator;
        /// <summary>
        /// Handle to the running craft animation, so StopCraftAnimation can end it before another
        /// starts.
        /// </summary>
        Coroutine _lastRoutine;
        /// <summary>
        /// Shared with the running CraftAnimation loop: clearing it lets an endless loop finish its
        /// current cycle and exit.
        /// </summary>
        private bool _infinite;


        public void OnDisable()
        {
            for (byte i = 0; i < childObject.Count; i++)
            {
                GetChild(i).Hide();
            }
        }

        public void SetTemplate(RecipeTemplate recipe)
        {
            selectRecipe = recipe;
            multiply = 1;

            _btnCraftAnimator = btnCraft.GetComponent<Animator>();

            SetChild();
        }

        void SetChild()
        {
            byte _ingredientCount = selectRecipe != null ? (byte)selectRecipe.ingredient.Length : (byte)0;
            // Content height is rows × 60, e.g. 3 ingredients give 180. A null recipe gives 0 and
            // hides every row.
            panelContentRectTransform.sizeDelta = new Vector2(panelContentRectTransform.sizeDelta.x, TemplateHight * _ingredientCount);

            for (byte i = 0; i < _ingredientCount; i++)
            {
                GetChild(i).SetIngredient(selectRecipe.ingredient[i], multiply);

                // Rope tutorial: if the Leaf ingredient is short, shake its icon and stop the hint
                // loop. If the recipe is craftable, restart the endless button animation. Each
                // ingredient that is not the rope's Leaf takes the else branch and stops the loop.
                if (MyPlayer.instance.tutorial.RopeQuestTutorialStep == RopeQuestTutorialStep.Progress)
                {
                    if (selectRecipe.recipe_name == "Rope" && selectRecipe.ingredient[i].item_name == "Leaf")
                    {
                        int currentLeaf = MyPlayer.instance.items.GetItemCountByTemplateId(selectRecipe.ingredient[i].item_name);

                        if (currentLeaf < selectRecipe.ingredient[i].item_count)
                        {
                            SceneTutorial.instance.tutorialController.ResetStepValues();
                            SceneTutorial.instance.tutorialController.ShakeEffect(childObject[i].imgIcon.transform, false, true);

                            StopCraftAnimation();
                        }
                        else
                        {
                            if (MyPlayer.instance.items.CheckCraft(selectRecipe, multiply))
                            {
                                StopCraftAnimation();
                                _lastRoutine = StartCoroutine(SceneOption.instance.panelCraft.craftIngredients.CraftAnimation(1, true));
                            }
                        }
                    }
                    else
                    {
                        SceneOption.instance.panelCraft.craftIngredients.StopCraftAnimation();
                    }
                }


                // Bonfire tutorial: every ingredient of the Firecamp recipe is checked against its
                // own count, and the first short one gets a shake hint. Other recipes stop the
                // loop.
                if (MyPlayer.instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.Start)
                {
                    if (selectRecipe.recipe_name == "Firecamp")
                    {
                        int currentWood = MyPlayer.instance.items.GetItemCountByTemplateId(selectRecipe.ingredient[i].item_name);

                        if (currentWood < selectRecipe.ingredient[i].item_count)
                        {
                            SceneTutorial.instance.tutorialController.RemoveGlowEffect();
                            SceneTutorial.instance.tutorialController.ShakeEffect(childObject[i].imgIcon.transform, false, true);

                            StopCraftAnimation();
                        }
                        else
                        {
                            if (MyPlayer.instance.items.CheckCraft(selectRecipe, multiply))
                            {
                                StopCraftAnimation();
                                _lastRoutine = StartCoroutine(SceneOption.instance.panelCraft.craftIngredients.CraftAnimation(1, true));
                            }
                        }
                    }
                    else
                    {
                        SceneOption.instance.panelCraft.craftIngredients.StopCraftAnimation();
                    }
                }
            }

            // Rows left over from a longer earlier recipe are hidden, not destroyed, so the pool
            // keeps them.
            for (byte i = _ingredientCount; i < childObject.Count; i++)
            {
                GetChild(i).Hide();
            }

            UpdateValue();
        }

        /// <summary>
        /// Refreshes counts of the rows already shown at the current multiplier. Unlike SetChild,
        /// it neither resizes the content nor hides rows.
        /// </summary>
        public void UpdateMultiply()
        {
            byte _ingredientCount = selectRecipe != null ? (byte)selectRecipe.ingredient.Length : (byte)0;

            for (byte i = 0; i < _ingredientCount; i++)
            {
                GetChild(i).SetIngredient(selectRecipe.ingredient[i], multiply);
            }

            UpdateValue();
        }

        void UpdateValue()
        {
            bool canCraft = MyPlayer.instance.items.CheckCraft(selectRecipe, multiply);
            bool canCraftMore = MyPlayer.instance.items.CheckCraft(selectRecipe, multiply + 1);

            // The label shows the output, not the multiplier: a recipe making 2 at x3 shows "6".
            textMultiplyCount.text = selectRecipe != null ? (selectRecipe.product_item_count * multiply).ToString() : "0";

            btnCraft.interactable = canCraft;

            btnMultiplyDec.interactable = multiply > 1;
            // Add and Max share one check: both are enabled only if one more batch than the
            // current one is affordable.
            btnMultiplyAdd.interactable = canCraftMore;
            btnMultiplyMax.interactable = canCraftMore;
        }

        PanelCraftIngredientTemplate GetChild(byte i)
        {
            while (i >= childObject.Count)
            {
                // Clones the hidden template row until index i exists. SetParent keeps the world
                // transform by default, so the scale is reset to one afterwards.
                GameObject _go = Instantiate(panelTemplateRectTransform.gameObject);
                RectTransform _rectTransform = _go.GetComponent<RectTransform>();
                _go.SetActive(true);
                _go.name = "Item_" + i;
                _rectTransform.SetParent(panelContentRectTransform);
                _go.transform.localScale = Vector3.one;
                childObject.Add(_go.GetComponent<PanelCraftIngredientTemplate>());
            }

            return childObject[i];
        }

        public void BtnMultiplyAdd()
        {
            multiply++;
            UpdateMultiply();
        }

        public void BtnMultiplyDec()
        {
            if (multiply > 1)
            {
                multiply--;
            }

            UpdateMultiply();
        }

        /// <summary>
        /// Counts up until a batch is no longer affordable, then steps back one. If 3 batches fit,
        /// it checks 1, 2, 3 and 4, stops at 4 and settles on 3. If none fit, the loop never runs
        /// and the multiplier stays 1.
        /// </summary>
        public void BtnMultiplyMax()
        {
            multiply = 1;
            while (MyPlayer.instance.items.CheckCraft(selectRecipe, multiply))
            {
                multiply++;
            }

            if(multiply > 1)
            {
                multiply--;
            }

            UpdateMultiply();
        }

        public void BtnCraft()
        {

            // Crafting in or on water is refused with a message, except during the axe-crafting
            // tutorial step.
            if (UserControlPerson.instance.m_Character.inWater == true || UserControlPerson.instance.m_Character.onWater == true)
            {
                if (MyPlayer.instance.tutorial.TutorialStep != TutorialSteps.CraftAxe)
                {
                    WorldEvents.SystemMsg(Localization.GetText("#CannotDoItHere"));
                    return;
                }
            }

            PlayerSound.CraftItem();
            StopCraftAnimation();
            // Restarts the button animation for four sprite cycles before the craft goes through.
            // The page refresh afterwards recomputes all counts and button states from the new
            // inventory.
            _lastRoutine = StartCoroutine(CraftAnimation(4));

            MyPlayer.instance.CraftItem(selectRecipe, multiply);
            craft.UpdatePage();
        }

        /// <summary>
        /// Each cycle shows every sprite for 0.02 s of real time, so pausing time scale does not
        /// slow it: 10 sprites × 4 cycles take about 0.8 s. With inf set, it repeats until
        /// _infinite is cleared. The final reset to the first sprite runs only on a normal finish,
        /// not when the routine is stopped.
        /// </summary>
        public IEnumerator CraftAnimation(int iterations, bool inf = false)
        {
            int animationCount = iterations;
            _infinite = inf;

            while (animationCount > 0 || _infinite)
            {
                for (int i = 0; i < CraftButtonAnimationtSprites.Length; i++)
                {
                    CraftImage.sprite = CraftButtonAnimationtSprites[i];
                    yield return new WaitForSecondsRealtime(0.02f);
                }

                animationCount--;
            }

            CraftImage.sprite = CraftButtonAnimationtSprites[0];
        }

        public void StopCraftAnimation()
        {
            _infinite = false;

            if (_lastRoutine != null)
                StopCoroutine(_lastRoutine);
        }
    }
}
