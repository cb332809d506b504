/*
 * Tracks the single active pet the player has called: its template, HP, color, spawn pose and
 * kind. SetPet places a new pet near the player, refuses spots that do not suit its water
 * abilities, and raises tame events. AddHP keeps HP within the template maximum and copies it into
 * the pet collection; reaching zero calls PetDie, which clears the pet. An id of zero means there
 * is no pet.
 */
using BelnoFen.Utility;
using UnityEngine;
using UnityEngine.AI;

public class PlayerPet
{
    public Vector3 position;
    public Quaternion rotation;
    public int id = 0;
    public string name;
    public NPCColorEnum color = NPCColorEnum.NORMAL;
    public float HP = 0;
    public NPCTemplate template = null;
    public bool isRiding = false;

    public PlayerPetType type = PlayerPetType.GUARD;

    public PlayerPet()
    {

    }


    /// <summary>
    /// Zero while no template is set, which makes AddHP clamp any HP to zero.
    /// </summary>
    public float MAX_HP
    {
        get
        {
            return (template != null) ? template.stats.max_hp : 0;
        }
    }

    public bool IsInit
    {
        get
        {
            return (id != 0);
        }
    }

    //создание питомца
    public void SetPet(string name, NPCColorEnum color, float hp, Vector3 position, Quaternion rotation)
    {
        // Calling a pet while one is active first kills the current one and raises its death
        // event.
        if (id != 0)
        {
            PetDie();
        }

        template = ParseObjects.instance.npcs.GetTemplateByName(name);
        if (template == null)
            return;

        //расчет позиции
        LayerMask mask =
            LayerMask.GetMask("Terrain");
        RaycastHit hit;

        Vector3 forvard = UserControlPerson.instance.transform.forward;
        Ray ray = new Ray(position, forvard);

        // The ray runs from the given position along the player's forward direction for the
        // stopping distance, hitting only the Terrain layer. On a hit, pets that can swim or dive
        // are placed that distance behind instead of in front.
        if (Physics.Raycast(ray, out hit, template.properties.stopping_distance, mask))
        {
            if (template.tame.canUnderwater || template.tame.canSwim)
            {
                this.position = position - forvard * template.properties.stopping_distance;
            }
            else
            {
                this.position = position + forvard * template.properties.stopping_distance;
            }
        }
        else
        {
            this.position = position + forvard * template.properties.stopping_distance;
        }



        this.rotation = rotation;
        this.name = name;
        this.color = color;

        //проверка локации
        if (UserControlPerson.instance.m_Character.inWater &&
            !template.tame.canUnderwater &&
            !template.tame.canBottom)
        {
            // Reached when the player is in water and the pet can neither dive nor walk the
            // bottom. On water the pet must swim or walk the bottom, and on land pets that swim or
            // dive are refused. These returns come after pose, name and color are set, but id
            // stays zero, so no pet is active.
            WorldEvents.SystemMsg(Localization.GetText("#CannotDoItHere"));
            return;
        }
        else if (UserControlPerson.instance.m_Character.onWater &&
            !template.tame.canSwim &&
            !template.tame.canBottom)
        {
            WorldEvents.SystemMsg(Localization.GetText("#CannotDoItHere"));
            return;
        }
        else if (!(UserControlPerson.instance.m_Character.inWater || UserControlPerson.instance.m_Character.onWater))
        {
            if (template.tame.canUnderwater ||
                template.tame.canSwim)
            {
                WorldEvents.SystemMsg(Localization.GetText("#CannotDoItHere"));
                return;
            }
        }

        // The squared stopping distance sets the arguments for the random offsets; a distance of 3
        // passes 9 and 36 to GetRandomPoint.
        float sq = template.properties.stopping_distance;
        sq *= sq;

        //ищем точку под питомца
        NavMeshHit hitnav;
        for (int a = 0; a < 10; a++)
        {
            // The first try samples the computed position, and the other nine add a random offset
            // to the given position. If none of the ten finds NavMesh within spawn_radius, the
            // position from the raycast step is kept.
            Vector3 pos = a == 0 ? this.position : position + MyUtils.GetRandomPoint(sq, (sq) * 4);

            if (NavMesh.SamplePosition(
                pos,
                out hitnav,
                template.properties.spawn_radius,
                NavMesh.AllAreas))
            {
                this.position = hitnav.position;
                break;
            }
        }

        // The pet becomes active only here, after placement; the given hp is not clamped.
        id = template.npc_id;
        HP = hp;

        GPGSLogin.NewTameAnimals(this.id);
        WorldEvents.TameNewPet();
        WorldEvents.TamePetUpdateHP();

        Debug.Log(HP.ToString() + " MAX_HP" + MAX_HP);
    }

    public void Load()
    {
        template = ParseObjects.instance.npcs.GetTemplateById(id);

        WorldEvents.TameNewPet();
        WorldEvents.TamePetUpdateHP();
    }

    /// <summary>
    /// Does nothing while the infinite-stat admin flag is set. With HP 40 and MAX_HP 50, a count of
    /// 30 gives 50, and a count of -60 gives 0, which kills the pet.
    /// </summary>
    public void AddHP(float count = 0)
    {
        if (PanelAdmin.InfinityStat)
        {
            return;
        }
        this.HP += count;

        this.HP = Mathf.Clamp(HP, 0, MAX_HP);

        MyPlayer.instance.petCollection.SetHP(template.name, this.HP);

        if (HP <= 0)
        {
            PetDie();
        }
        else
        {
            WorldEvents.TamePetUpdateHP();
        }
    }

    public void Attacked(UniqueObject attacker, float damage)
    {
        // Zero or negative damage still costs 1 HP.
        if (damage <= 0)
            damage = 1;

        AddHP(-damage);
        WorldEvents.PetAttacked(attacker);

    }

    /// <summary>
    /// Clears the pet the same way as PetDie but without raising TamePetDie.
    /// </summary>
    public void PetDieClose()
    {
        template = null;
        id = 0;
        HP = 0;

        WorldEvents.TamePetUpdateHP();
        SceneController.instance.panelInteractionTame.PetDie();
    }

    public void PetDie()
    {
        // The death event is raised before the template is cleared, so listeners receive the dying
        // pet's template.
        WorldEvents.TamePetDie(template);
        template = null;
        id = 0;
        HP = 0;

        WorldEvents.TamePetUpdateHP();
        SceneController.instance.panelInteractionTame.PetDie();
    }

    /// <summary>
    /// Получить имя файла материала 
    /// </summary>
    /// <returns></returns>
    public string GetMaterialName()
    {
        // The path joins the template name and color name, for example Materials/Dino/ followed by
        // the name, an underscore and NORMAL.
        return string.Format("Materials/Dino/{0}_{1}", template.name, color.ToString());
    }

}
