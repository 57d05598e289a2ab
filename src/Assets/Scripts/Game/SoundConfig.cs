/// <summary>
/// Central table of audio paths: background music under "BG Music/", effects mostly under
/// "Sounds/", spoken lines under "VO/", plus pickers that return one path at random. Paths carry no
/// file extension, and the text after the folder must match the asset name exactly, including odd
/// spellings and punctuation. That text sometimes differs from the summary above a field, so edit
/// the string, not the summary. Fields are public static and neither const nor readonly, so any
/// code can reassign them; the pickers read the current values on every call.
/// </summary>
public class SoundConfig
{
	/// <summary>
	/// Background music lives under "BG Music/", apart from the effect and voice folders, so moving
	/// these clips means changing only these three paths.
	/// </summary>
	public static string Bgm_make= "BG Music/Pop Folk";

	public static string Bgm_home = "BG Music/Romance";
	public static string Bgm_bubble = "BG Music/Bubble Loop";
	/// <summary>
	/// Same path as Sound_click_button further down. The two fields are independent, so reassigning
	/// one leaves the other pointing at the old clip.
	/// </summary>
	public static string Sound_ClickBtn = "Sounds/Click button";
	public static string Sound_Select = "";
	public static string Sound_bling = "";
	/// <summary>
	/// Same path as Sound_magic_effect. Changing one field does not change the other.
	/// </summary>
	public static string Sound_Unlock = "Sounds/Magic effect";
	/// <summary>
	/// These three point into "base/", not "Sounds/". Sound_reset loads the clip named "select", so
	/// renaming that asset must be matched here, whatever the field name suggests.
	/// </summary>
	public static string Sound_reset = "base/select";
	public static string Sound_next = "base/next";
	public static string Sound_previous = "base/previous";
	/// <summary>
	/// Window pop up
	/// </summary>
	public static string Sound_popup= "Sounds/Window pop up";

	/// <summary>
	/// Bottle open
	/// </summary>
	public static string Sound_bottle_open = "Sounds/Bottle open";
	/// <summary>
	/// Bread fall
	/// </summary>
	public static string Sound_bread_fall = "Sounds/Bread fall";
	/// <summary>
	/// Burp
	/// </summary>
	public static string Sound_burp = "Sounds/Burp";
	/// <summary>
	/// Butter spray
	/// </summary>
	public static string Sound_butter_spray = "Sounds/Butter spray";
	/// <summary>
	/// Camera
	/// </summary>
	public static string Sound_Camera = "Sounds/Camera";


	/// <summary>
	/// Click button
	/// </summary>
	public static string Sound_click_button = "Sounds/Click button";
	/// <summary>
	/// clock wind-up
	/// </summary>
	public static string Sound_clock_wind_up = "Sounds/Clock wind-up";
	/// <summary>
	/// Clap
	/// </summary>
	public static string Sound_clock_claps = "Sounds/Claps";
	/// <summary>
	/// Coin toss into piggy bank
	/// </summary>
	public static string Sound_coin_toss_into_piggy_bank = "Sounds/Coin toss into piggy bank";
	/// <summary>
	/// Cookie cutter
	/// </summary>
	public static string Sound_cookie_cutter = "Sounds/Cookie cutter";
	/// <summary>
	/// Cut food
	/// </summary>
	public static string Sound_cut_food = "Sounds/Cut food";

	/// <summary>
	/// Ding
	/// </summary>
	public static string Sound_ding = "Sounds/Ding";
	/// <summary>
	/// Drag corn
	/// </summary>
	public static string Sound_drag_corn = "Sounds/Drag corn";
	/// <summary>
	/// Drink
	/// </summary>
	public static string Sound_drink = "Sounds/Drink";
	/// <summary>
	/// Eat cream
	/// </summary>
	public static string Sound_eat_cream = "Sounds/Eat cream";
	/// <summary>
	/// Egg break
	/// </summary>
	public static string Sound_egg_break = "Sounds/Egg break";

	/// <summary>
	/// Fall down
	/// </summary>
	public static string Sound_fall_down = "Sounds/Fall down";
	/// <summary>
	/// Freezer running
	/// </summary>
	public static string Sound_freezer_running = "Sounds/Freezer running";
	/// <summary>
	/// Frying food
	/// </summary>
	public static string Sound_frying_food = "Sounds/Frying food";
	/// <summary>
	/// hit
	/// </summary>
	public static string Sound_hit = "Sounds/Hit";
	/// <summary>
	/// Kids Laughing 2
	/// </summary>
	public static string Sound_kids_laughing_2 = "Sounds/Kids Laughing 2";
	/// <summary>
	/// Kids Laughing 3
	/// </summary>
	public static string Sound_kids_laughing_3 = "Sounds/Kids Laughing 3";
	/// <summary>
	/// Liquid hit
	/// </summary>
	public static string Sound_liquid_hit = "Sounds/Liquid hit";
	/// <summary>
	/// Liquid mixing
	/// </summary>
	public static string Sound_liquid_mix = "Sounds/Liquid mixing";
	/// <summary>
	/// Loading1
	/// </summary>
	public static string Sound_loading1 = "Sounds/loading_1";
	/// <summary>
	/// Loading2
	/// </summary>
	public static string Sound_loading2 = "Sounds/loading_2";
	/// <summary>
	/// Loading3
	/// </summary>
	public static string Sound_loading3 = "Sounds/loading_3";
	/// <summary>
	/// Returns one of the three loading clips, each with a 1 in 3 chance. Successive calls keep no
	/// memory, so the same clip can repeat. Its place among the fields does not matter: static
	/// field initializers have run before this method can read them.
	/// </summary>
	public static string LoadingSound()
	{
		// Rebuilt on every call so a reassigned loading field takes effect on the next pick. A
		// null field would be returned as null.
		string[] sounds = new[] { Sound_loading1,Sound_loading2,Sound_loading3};

		// The int overload of UnityEngine.Random.Range excludes its upper bound, so Range(0, 3)
		// gives 0, 1 or 2, always a valid index. Passing Length + 1 or switching to the float
		// overload would break that guarantee.
		int rd = UnityEngine.Random.Range(0, sounds.Length);
		return sounds[rd];
	}
	/// <summary>
	/// Magic effect
	/// </summary>
	public static string Sound_magic_effect = "Sounds/Magic effect";

	/// <summary>
	/// Cookie monster eat
	/// </summary>
	public static string Sound_monster_eat = "Sounds/BITE";
	/// <summary>
	/// Open and close door
	/// </summary>
	public static string Sound_open_and_close_door = "Sounds/Open and close door";
	/// <summary>
	/// Open Close Door
	/// </summary>
	public static string Sound_open_close_door = "Sounds/Open Close Door";
	/// <summary>
	/// Open glass cover
	/// </summary>
	public static string Sound_open_glass_cover = "Sounds/Open glass cover";

	/// <summary>
	/// Paper tear
	/// </summary>
	public static string Sound_paper_tear = "Sounds/Paper tear";
	/// <summary>
	/// Pick up coins
	/// </summary>
	public static string Sound_pick_up_coins = "Sounds/Pick up coins";
	/// <summary>
	/// Plastic bag
	/// </summary>
	public static string Sound_plastic_bag = "Sounds/Plastic bag";
	/// <summary>
	/// Popcorn box open
	/// </summary>
	public static string Sound_popcorn_box_open = "Sounds/Popcorn box open";
	/// <summary>
	/// Pour cereal
	/// </summary>
	public static string Sound_pour_cereal = "Sounds/Pour Cereal";
	/// <summary>
	/// Pour corn kernal
	/// </summary>
	public static string Sound_pour_corn_kernal = "Sounds/Pour corn kernal";
	/// <summary>
	/// Pour flour
	/// </summary>
	public static string Sound_pour_flour = "Sounds/Pour flour";
	/// <summary>
	/// Pouring juice
	/// </summary>
	public static string Sound_pouring_juice = "Sounds/Pouring juice";
	/// <summary>
	/// Pouring sauce
	/// </summary>
	public static string Sound_pouring_sauce = "Sounds/Pouring sauce";
	/// <summary>
	/// Press keyboard
	/// </summary>
	public static string Sound_press_keyboard = "Sounds/Press keyboard";
	/// <summary>
	/// Pull plastic wrap
	/// </summary>
	public static string Sound_pull_plastic_wrap = "Sounds/Pull plastic wrap";

	/// <summary>
	/// Rolling pin fall
	/// </summary>
	public static string Sound_rolling_pin_fall = "Sounds/Rolling pin fall";
	/// <summary>
	/// Rolling pin
	/// </summary>
	public static string Sound_rolling_pin = "Sounds/Rolling pin";
	/// <summary>
	/// Rubbing
	/// </summary>
	public static string Sound_rubbing = "Sounds/Rubbing";

	/// <summary>
	/// Salt shaker
	/// </summary>
	public static string Sound_salt_shaker = "Sounds/Salt shaker";
	/// <summary>
	/// Scissors
	/// </summary>
	public static string Sound_scissors = "Sounds/Scissors";
	/// <summary>
	/// Selection bar move in
	/// </summary>
	public static string Sound_selection_bar_move_in = "Sounds/Selection bar move in";
	/// <summary>
	/// Shake
	/// </summary>
	public static string Sound_shake = "Sounds/Shake";
	/// <summary>
	/// Shake bowl
	/// </summary>
	public static string Sound_shake_bowl = "Sounds/Shake bowl";
	/// <summary>
	/// Shake sprinkles
	/// </summary>
	public static string Sound_sprinkles = "Sounds/Shake sprinkles";

	/// <summary>
	/// Shave ice
	/// </summary>
	public static string Sound_shave_ice = "Sounds/Shave ice";
	/// <summary>
	/// Shop door bell
	/// </summary>
	public static string Sound_shop_door_bell = "Sounds/Shop door bell";


	/// <summary>
	/// Slide the sight
	/// </summary>
	public static string Sound_slide_sight = "Sounds/Slide the sight";
	/// <summary>
	/// Smash
	/// </summary>
	public static string Sound_smash = "Sounds/Smash";
	/// <summary>
	/// Soda cup
	/// </summary>
	public static string Sound_soda_cup = "Sounds/Soda cup";
	/// <summary>
	/// Slushy cup
	/// </summary>
	public static string Sound_slushy_cup = "Sounds/Slushy cup";
	/// <summary>
	/// Smear cream
	/// </summary>
	public static string Sound_smear_cream = "Sounds/Smear cream";
	/// <summary>
	/// Sparkle Pop Bonus
	/// </summary>
	public static string Sound_sparkle_pop_bonus = "Sounds/Sparkle Pop Bonus";
	/// <summary>
	/// Spill corn kernal
	/// </summary>
	public static string Sound_spill_corn_kernal = "Sounds/Spill corn kernal";
	/// <summary>
	/// Spoon
	/// </summary>
	public static string Sound_spoon = "Sounds/Spoon";
	/// <summary>
	/// Spoon ice cream
	/// </summary>
	public static string Sound_spoon_icecream = "Sounds/Spoon ice cream";
	/// <summary>
	/// Squeeze chocolate syrup
	/// </summary>
	public static string Sound_squeeze_chocolate_syrup = "Sounds/Squeeze chocolate syrup";

	/// <summary>
	/// Tools slide in and out
	/// </summary>
	public static string Sound_tool_slide_in_and_out = "Sounds/Tools slide in and out";

	/// <summary>
	/// Water bioling
	/// </summary>
	public static string Sound_water_boiling = "Sounds/Water boiling";
	/// <summary>
	/// Water drop
	/// </summary>
	public static string Sound_water_drop = "Sounds/Water drop";
	/// <summary>
	/// Window pop up
	/// </summary>
	public static string Sound_window_pop_up = "Sounds/Window pop up";


	/// <summary>
	/// 20-gram sugar and 10-gram yeast into the bowl
	/// </summary>
	public static string Vo_20sugar_10yeast = "VO/20 gram sugar and 10 gram yeast into the bowl";

	/// <summary>
	/// 500-gram corn meal into the pan
	/// </summary>
	public static string Vo_500cornmeal = "VO/500-gram corn meal into the pan";
	/// <summary>
	/// Add 5-gram salt and 5-gram black pepper to the eggs
	/// </summary>
	public static string Vo_5salt_5pepper ="VO/Add 5-gram salt and 5-gram black pepper to the eggs";

	/// <summary>
	/// Add 300-milliliter milk into the bowl
	/// </summary>
	public static string Vo_300milk = "VO/Add 300-milliliter milk into the bowl";

	/// <summary>
	/// and 10-gram salt into the bowl
	/// </summary>
	public static string Vo_10salt = "VO/and 10 gram salt into the bowl";
	/// <summary>
	/// Ah ha!
	/// </summary>
	public static string Vo_ah_ha = "VO/Ah ha";
	/// <summary>
	/// Beautiful!
	/// </summary>
	public static string Vo_beautiful = "VO/Beautiful";
	/// <summary>
	/// Before we get started, please check all the food ingredients
	/// </summary>
	public static string Vo_before_we_get_started = "VO/Before we get started, please check all the food ingredients";
	/// <summary>
	/// Breakfast Food Recipe
	/// </summary>
	public static string Vo_breakfast_food_recipe = "VO/Breakfast Food Recipe! 2";
	/// <summary>
	/// Butter and olive oli?Which one do you want to try?
	/// </summary>
	public static string Vo_butter_and_olive = "VO/Butter and olive oli. Which one do you want to try";
	/// <summary>
	/// Butter the waffle maker with a light layer.
	/// </summary>
	public static string Vo_butter_the_maker = "VO/Butter the waffle maker with a light layer";
	/// <summary>
	/// Creative!
	/// </summary>
	public static string Vo_creative = "VO/Creative";
	/// <summary>
	/// Chocolate croissant
	/// </summary>
	public static string Vo_croissant = "VO/Chocolate croissant";

	/// <summary>
	/// Corn flakes
	/// </summary>
	public static string Vo_corn_flakes = "VO/Corn flakes";
	/// <summary>
	/// Delicious~
	/// </summary>
	public static string Vo_delicious = "VO/Delicious";
	/// <summary>
	/// Don't leave any of them!
	/// </summary>
	public static string Vo_dont_leave_any_of_them = "VO/Dont leave out any of them";
	/// <summary>
	/// Do you want to eat the food or serve it to customers?
	/// </summary>
	public static string Vo_do_you_want_to_eat_or_serve = "VO/Do you want to eat the food or serve it to customers";
	/// <summary>
	/// Dye the cake mixture with beautiful colors!
	/// </summary>
	public static string Vo_dye_the_cake_mixture_with_beautiful_colors = "VO/Dye the cake mixture with beautiful colors";
	/// <summary>
	/// Emmmmm~~~
	/// </summary>
	public static string Vo_Em_I_konw_what_I_want = "VO/Emmmmm~~~ I know what I want";
	/// <summary>
	/// Fabulous!
	/// </summary>
	public static string Vo_fabulous = "VO/Fabulous";
	/// <summary>
	/// First of all,add 2-eggs and 10gram sugar into the bowl
	/// </summary>
	public static string Vo_first_of_all_2eggs_10sugar="VO/First of all, add 2 eggs and 10 gram sugar into the bowl";
	/// <summary>
	/// First of all,choose one lovely egg mold
	/// </summary>
	public static string Vo_first_of_all_egg_mold = "VO/First of all, choose one lovely egg mold";

	/// <summary>
	/// Firstly,add 2 slices of bacon into the pan.
	/// </summary>
	public static string Vo_first_2bacon = "VO/Firstly, add 2 slices of bacon into the pan";
	/// <summary>
	/// Firstly,add 10-gram salt
	/// </summary>
	public static string Vo_first_10salt = "VO/Firstly, add 10 gram salt";
	/// <summary>
	/// Firstly,add 500-milliliter water
	/// </summary>
	public static string Vo_first_500water = "VO/Firstly, add 500-mililliter water";
	/// <summary>
	/// Firstly, let‘s add 3 eggs into the bowl
	/// </summary>
	public static string Vo_first_3eggs = "VO/Firstly, let‘s add 3 eggs into the bowl";
	/// <summary>
	/// Follow the instructions
	/// </summary>
	public static string Vo_follow_instructions = "VO/Follow the instructions";
	/// <summary>
	/// Fried eggs and bacon
	/// </summary>
	public static string Vo_fried_egg_bacon = "VO/Fried eggs and bacon";
	/// <summary>
	/// Frost the cookies some sweetness
	/// </summary>
	public static string  Vo_Frost_the_cookies_some_sweetness= "VO/Frost the cookies some sweetness";
	/// <summary>
	/// Good job
	/// </summary>
	public static string Vo_good_job = "VO/Good job";
	/// <summary>
	/// Good
	/// </summary>
	public static string Vo_good = "VO/Good";
	/// <summary>
	/// Great choice!
	/// </summary>
	public static string Vo_great_choice = "VO/Great choice";
	/// <summary>
	/// Great!
	/// </summary>
	public static string Vo_great ="VO/Great";
	/// <summary>
	/// Hello!
	/// </summary>
	public static string Vo_hello = "VO/Hello";
	/// <summary>
	/// Hi!
	/// </summary>
	public static string Vo_hi = "VO/Hi";
	/// <summary>
	/// Hi 2
	/// </summary>
	public static string Vo_hi_2 = "VO/Hi 2";

	/// <summary>
	/// It smells sooooo good.
	/// </summary>
	public static string Vo_it_smells_so_good = "VO/It smells sooooo good";
	/// <summary>
	/// It's time to fry some bacon to decorate your eggs.
	/// </summary>
	public static string Vo_it_time_fry_some_bacon = "VO/It's time to fry some bacon to decorate your eggs";
	/// <summary>
	/// Keep stirring until its even
	/// </summary>
	public static string Vo_keep_stirring_until_its_even = "VO/Keep stirring until its even";


	/// <summary>
	/// Keep stirring until its nice and smooth
	/// </summary>
	public static string Vo_keep_stirring_until_its_nice_and_smooth = "VO/Keep stirring until its nice and smooth";

	/// <summary>
	/// Let's make one together!
	/// </summary>
	public static string Vo_lets_make_one_together = "VO/Let's make one together";

	/// <summary>
	/// Let's add 50-gram butter into the pan
	/// </summary>
	public static string Vo_lets_add_50butter = "VO/Let's add 50-gram butter into the pan";


	/// <summary>
	/// Let's add 50-milliliter olive oil into the pan
	/// </summary>
	public static string Vo_lets_add_50olive_oil = "VO/Let's add 50-milliliter olive oil into the pan";
	/// <summary>
	/// Let's remove the extra edges of your waffle
	/// </summary>
	public static string Vo_lets_remove_edges_waffle = "VO/Let's remove the extra edges of your waffle";

	/// <summary>
	/// Let’s start a beautiful day with yummy breakfast
	/// </summary>
	public static string Vo_lets_start_beautiful_day = "VO/Let’s start a beautiful day with yummy breakfast";
	/// <summary>
	/// Let's make some together
	/// </summary>
	public static string Vo_lets_make_some_together = "VO/Let's make some together";

	/// <summary>
	/// Nice!
	/// </summary>
	public static string Vo_nice = "VO/Nice";
	/// <summary>
	/// Not bad!
	/// </summary>
	public static string Vo_not_bad = "VO/Not bad";

	/// <summary>
	/// Now,bake your food about 30 minutes
	/// </summary>
	public static string Vo_now_bake_your_food="VO/Now bake your food about 30 minutes";

	/// <summary>
	/// Now,choose the filling of your croissants
	/// </summary>
	public static string Vo_now_choose_the_filling= "VO/Now, choose the filling of your croissant";
	/// <summary>
	/// Now,let's add 2 eggs into the egg molds
	/// </summary>
	public static string Vo_now_lets_add_2eggs = "VO/Now, let's add 2 eggs into the egg molds";
	/// <summary>
	/// Now,let's add 30 milliliter water,40 gram butter
	/// </summary>
	public static string Vo_now_lets_add_30water_40butter = "VO/Now, let's add 30 milliliter water, 40 gram butter";
	/// <summary>
	/// Now,let's turn over the bacon with the frying tong
	/// </summary>
	public static string Vo_now_lets_turn_bacon = "VO/Now, let's turn over the bacon with the frying tong";

	/// <summary>
	/// Now,smash the corn pancake into small pieces
	/// </summary>
	public static string Vo_now_smash_the_corn_pancake = "VO/Now, smash the corn pancake into small pieces";
	/// <summary>
	/// Now,turn over the omlette with the spatula
	/// </summary>
	public static string Vo_now_lets_turn_omlette ="VO/Now, turn over the omlette with the spatula";


	/// <summary>
	/// Oh,yeah
	/// </summary>
	public static string Vo_oh_yeah = "VO/Oh yeah";
	/// <summary>
	/// Omellette
	/// </summary>
	public static string Vo_omellette ="VO/Omellette";

	/// <summary>
	/// See all those lovely cups,choose your favorite!
	/// </summary>
	public static string Vo_see_all_those_lovely_cups_choose_your_favorite = "VO/See all those lovely cups choose your favorite";
	/// <summary>
	/// Sieve the flour before using it.
	/// </summary>
	public static string Vo_sieve_flour = "VO/Sieve the flour before using it";
	/// <summary>
	/// Slowly move the corn pancake into the sieve
	/// </summary>
	public static string Vo_slowly_move_corn_pancake = "VO/Slowly move the corn pancake into the sieve";
	/// <summary>
	/// Slowly pour 300ml milk into the bowl
	/// </summary>
	public static string Vo_slowly_pour_300milk = "VO/Slowly pour 300 milliliter milk into the bowl";
	/// <summary>
	/// Slowly pour the cake mixture into the cup
	/// </summary>
	public static string Vo_slowly_pour_the_cake_mixture_into_the_cup = "VO/Slowly pour the cake mixture into the cup";
	/// <summary>
	/// Sweet 
	/// </summary>
	public static string Vo_sweet = "VO/Sweet";

	/// <summary>
	/// then,add 50-gram butter into the pan
	/// </summary>
	public static string Vo_Then_add_50butter = "VO/Then add 50-gram butter into the pan";
	/// <summary>
	/// Then,add 10-gram sugar
	/// </summary>
	public static string Vo_Then_add_10sugar = "VO/Then, add 10-gram sugar";
	/// <summary>
	/// Then,finely ground 100 gram butter into the bowl
	/// </summary>
	public static string Vo_Then_grind_100butter = "VO/Then, finely grind 100 gram butter into the bowl";
	/// <summary>
	/// Then,sieve 300 gram flour
	/// </summary>
	public static string Vo_Then_sieve_300flour = "VO/Then, sieve 300 gram flour";
	/// <summary>
	/// Then,whip the eggs with the egg blender
	/// </summary>
	public static string Vo_Then_whip_eggs = "VO/Then, whip the eggs with the egg blender";
	/// <summary>
	/// Thank you!
	/// </summary>
	public static string Vo_thank_you = "VO/Thank you";
	/// <summary>
	/// These are all the ingredients we need
	/// </summary>
	public static string Vo_These_all_we_need="VO/These are all the ingredients we need";

	/// <summary>
	/// They also want some candies on top!
	/// </summary>
	public static string Vo_they_also_want_some_candies_on_top = "VO/They also want some candies on top";
	/// <summary>
	/// Time to decorate!
	/// </summary>
	public static string Vo_time_to_decorate = "VO/Time to decorate";
	/// <summary>
	/// Try automatic food mixer to mix your food even quicker!
	/// </summary>
	public static string Vo_try_automatic_mixer_to_mix_your_food_even_quicker = "VO/Try automatic food mixer to mix your food even quicker";

	/// <summary>
	/// Veggies,meats or fruits
	/// </summary>
	public static string Vo_veggies_meats_fruits = "VO/Veggies, meats or fruits";

	/// <summary>
	/// Voila,cant' wait to try!
	/// </summary>
	public static string Vo_voila_cant_wait_to_try = "VO/Voila cant wait to try";


	/// <summary>
	/// Waffle
	/// </summary>
	public static string Vo_waffle = "VO/Waffles";

	/// <summary>
	/// Well done!
	/// </summary>
	public static string Vo_well_done = "VO/Well done";
	/// <summary>
	/// What about some fruits?
	/// </summary>
	public static string Vo_what_about_some_fruits = "VO/What about some fruits";
	/// <summary>
	/// Which customer do you want to be?
	/// </summary>
	public static string Vo_which_customer_do_you_want_to_be = "VO/Which customer do you want to be";
	/// <summary>
	/// Wow,so many flavors! Which one do you want to try?
	/// </summary>
	public static string Vo_wow_so_many_flavors_which_one_do_you_want_to_try = "VO/Wow so many flavors which one do you want to try";
	/// <summary>
	/// Wow!You are so talented
	/// </summary>
	public static string Vo_talented = "VO/Wow! You are so talented";
	/// <summary>
	/// Wow!The candy pearls are soooo beautiful.
	/// </summary>
	public static string Vo_wow_the_candy_pearls_are_soooo_beautiful = "VO/Wow!The candy pearls are soooo beautiful";

	/// <summary>
	/// Your bacon will ready soon,please be patient.
	/// </summary>
	public static string Vo_your_bacon_will_ready = "VO/Your bacon will be ready soon, please be patient";

	/// <summary>
	/// Your eggs will ready soon,please be patient.
	/// </summary>
	public static string Vo_your_egg_will_ready = "VO/Your eggs will be ready soon, please be patient";
	/// <summary>
	/// 'Your fried eggs will ready soon. Please be patient.'
	/// </summary>
	public static string Vo_your_fried_egg_will_ready = "VO/Your fried eggs will be ready soon. Please be patient";


	/// <summary>
	/// Your waffle will ready soon
	/// </summary>
	public static string Vo_your_waffle_will_ready ="VO/Your waffle will be ready soon";
	/// <summary>
	/// Yummy!
	/// </summary>
	public static string Vo_yummy = "VO/Yummy";
	/// <summary>
	/// Uh-huh
	/// </summary>
	public static string Vo_uh = "VO/Uh-huh";
	/// <summary>
	/// Yo!Ho!
	/// </summary>
	public static string Vo_yo_ho = "VO/Yo Ho";
	/// <summary>
	/// Each Great picker returns one path with equal odds per entry. A path listed twice would be
	/// twice as likely. Most lists end with the same five fillers: oh yeah, yo ho, Emmmmm, Uh-huh
	/// and Ah ha. The lists are literals that are never empty, so these methods always return an
	/// element.
	/// </summary>
	public static string Great1_1()
	{
		// 14 entries, each drawn with probability 1/14. Two of them are kids-laughing effects from
		// "Sounds/", so a caller cannot assume every result is a voice line.
		string[] sounds = new string[] { Vo_great_choice,Vo_great, Vo_nice, Vo_yummy, Vo_delicious,SoundConfig.Sound_kids_laughing_2, Sound_kids_laughing_3, Vo_fabulous, Vo_good,Vo_oh_yeah,Vo_yo_ho, Vo_Em_I_konw_what_I_want, Vo_uh,Vo_ah_ha};
		int rd = UnityEngine.Random.Range(0, sounds.Length);
		return sounds[rd];
	}
	/// <summary>
	/// Same pool as Great1_1 minus Yummy and Delicious, so nothing it returns praises taste.
	/// </summary>
	public static string Great1_2()
	{
		// 12 entries, each 1/12. It still includes both kids-laughing effects.
		string[] sounds = new string[] { Vo_great_choice, Vo_great, Vo_nice, SoundConfig.Sound_kids_laughing_2, Sound_kids_laughing_3, Vo_fabulous, Vo_good, Vo_oh_yeah, Vo_yo_ho, Vo_Em_I_konw_what_I_want, Vo_uh, Vo_ah_ha };

		int rd = UnityEngine.Random.Range(0, sounds.Length);
		return sounds[rd];
	}
	/// <summary>
	/// A short pool of six, each with probability 1/6. Only one laughing effect is included, and
	/// Vo_great_choice is left out.
	/// </summary>
	public static string Great1_3()
	{
		// Changing the length here changes every entry's odds, since the index range comes from
		// sounds.Length.
		string[] sounds = new string[] { Vo_yo_ho,Vo_great, Vo_ah_ha ,Vo_uh, Vo_nice, SoundConfig.Sound_kids_laughing_2 };

		int rd = UnityEngine.Random.Range(0, sounds.Length);
		return sounds[rd];
	}

	/// <summary>
	/// Voice-only pool of 14, each 1/14. It adds Wow! You are so talented, Sweet and Good job, and
	/// has no laughing effects.
	/// </summary>
	public static string Great4_1()
	{
		// The order does not affect the odds. Only membership and repeats do.
		string[] sounds = new string[] { Vo_talented, Vo_great, Vo_sweet, Vo_nice, Vo_fabulous, Vo_good_job, Vo_yummy, Vo_delicious, Vo_good,Vo_oh_yeah, Vo_yo_ho, Vo_Em_I_konw_what_I_want, Vo_uh, Vo_ah_ha };

		int rd = UnityEngine.Random.Range(0, sounds.Length);
		return sounds[rd];
	}
	/// <summary>
	/// 11 entries, each 1/11. Like Great4_1 but without the talented, sweet and taste lines, and
	/// with Great choice instead.
	/// </summary>
	public static string Great4_2()
	{
		// Every result here is a "VO/" path.
		string[] sounds = new string[] { Vo_great_choice, Vo_great, Vo_nice, Vo_fabulous,Vo_good_job, Vo_good, Vo_oh_yeah, Vo_yo_ho, Vo_Em_I_konw_what_I_want, Vo_uh, Vo_ah_ha };

		int rd = UnityEngine.Random.Range(0, sounds.Length);
		return sounds[rd];
	}

	/// <summary>
	/// 13 entries, each 1/13. It mixes the taste lines with Wow! You are so talented, still
	/// voice-only.
	/// </summary>
	public static string Great4_3()
	{
		// Vo_talented sits mid-list here but near the front in Great4_1. Position has no effect on
		// the draw.
		string[] sounds = new string[] { Vo_great_choice,Vo_great, Vo_nice,Vo_fabulous, Vo_yummy, Vo_delicious, Vo_talented, Vo_good,Vo_oh_yeah, Vo_yo_ho, Vo_Em_I_konw_what_I_want, Vo_uh, Vo_ah_ha };

		int rd = UnityEngine.Random.Range(0, sounds.Length);
		return sounds[rd];
	}
	/// <summary>
	/// Great1_1's pool plus Well done, 15 entries, so each is drawn with probability 1/15 rather
	/// than 1/14.
	/// </summary>
	public static string Great5_1()
	{
		// The initializer spans two lines, and both belong to the same array. Adding an entry on
		// either line changes the odds for all of them.
		string[] sounds = new string[] {Vo_great_choice, Vo_great, Vo_nice, Vo_yummy, Vo_delicious,SoundConfig.Sound_kids_laughing_2, Sound_kids_laughing_3, Vo_fabulous, Vo_good,Vo_well_done,
		Vo_oh_yeah,Vo_yo_ho, Vo_Em_I_konw_what_I_want, Vo_uh,Vo_ah_ha };
		int rd = UnityEngine.Random.Range(0, sounds.Length);
		return sounds[rd];
	}
	/// <summary>
	/// The smallest pool: four short praise lines, each with probability 1/4. It has no fillers and
	/// no effects.
	/// </summary>
	public static string Great5_2()
	{
		// Range(0, 4) yields 0 to 3, matching these four entries. Adding or removing one shifts
		// every entry's odds accordingly.
		string[] sounds = new string[] { Vo_oh_yeah, Vo_great, Vo_nice, Vo_fabulous };
		int rd = UnityEngine.Random.Range(0, sounds.Length);
		return sounds[rd];
	}
}
