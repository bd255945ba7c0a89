/*
 * Keeps a static table of display text for English, Spanish or Portuguese and answers lookups
 * keyed by English source strings. SetLanguage must run first. It turns any other language into
 * English, builds stringList from that language's entries, logs the choice and raises
 * isLanguageSet so that later calls do nothing. GetTranslation then returns the stored text for a
 * key, or the key itself when the table has no entry for it. That means calls made before
 * SetLanguage, or with keys the table lacks, get their argument back unchanged. Both methods share
 * the two static fields, so the first completed SetLanguage call decides what every caller sees
 * until isLanguageSet is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Being static, it has no instance to create or pass around. Every caller reads and writes the
/// same two fields below, so the class is one process-wide table with a one-time setup step.
/// </summary>
public static class LanguageDictionary
{
    /// <summary>
    /// Maps a key, written as the English source text, to the string shown for the chosen language.
    /// It starts empty, so before SetLanguage runs, every GetTranslation call returns its argument.
    /// Keys use the default string comparer, which is ordinal and case-sensitive, so "Loading" and
    /// "loading" are different keys.
    /// </summary>
    public static Dictionary<string, string> stringList = new Dictionary<string, string>();
    /// <summary>
    /// Becomes true only at the end of a SetLanguage call that got through every Add; while it is
    /// true, SetLanguage returns at once. Setting it back to false lets the next SetLanguage call
    /// rebuild the table for another language.
    /// </summary>
    public static bool isLanguageSet = false;
    /// <summary>
    /// Builds stringList for one language. It has to run before text is requested, because
    /// GetTranslation never builds the table itself and only echoes keys while the table is empty.
    /// </summary>
    public static void SetLanguage(SystemLanguage language)
    {
        // The first completed call wins. For example, SetLanguage(Spanish) after a successful
        // SetLanguage(English) changes nothing, keeps the English entries and writes no log line.
        if (!isLanguageSet)
        {			
			// English, Spanish and Portuguese pass through unchanged; any other language is
			// replaced by English.
			if(language != SystemLanguage.English && language != SystemLanguage.Spanish && language != SystemLanguage.Portuguese)
			{
				// Only the local parameter changes. SystemLanguage.French, for example, arrives
				// here, and the rest of the method, including the log line, then treats it as
				// English.
				language = SystemLanguage.English;
			}

			// A new dictionary is used rather than clearing the old one. Dictionary.Add throws
			// ArgumentException on a repeated key, and a throw leaves the flag false, so a retry
			// starting from a fresh, empty table cannot collide with keys an earlier failed call
			// had already added.
			stringList = new Dictionary<string, string>();

			// Only English entries are filled inside this switch. Spanish and Portuguese match no
			// case, leave the table empty and are filled by the two if blocks after it. Since the
			// fallback above leaves just these three values, exactly one of the three blocks adds
			// entries.
			switch(language)
			{
				case SystemLanguage.English:
				case SystemLanguage.Unknown:
				{
					// Each key is the exact text a caller passes to GetTranslation. To change what
					// English players read, edit the value and keep the key, because the Spanish
					// and Portuguese entries are keyed by the same strings.
					stringList.Add("Loading", "Loading");
					stringList.Add("Restore purchases", "Restore purchases");
					stringList.Add("Great deal!", "Great deal!");
					stringList.Add("Try this!", "Try this!");
					stringList.Add("Equip", "Equip");
					stringList.Add("A brave hero!", "A brave hero!");
					stringList.Add("The classic revolver!", "The classic revolver!");
					stringList.Add("Short range, big damage!", "Short range, big damage!");
				    stringList.Add("Rude!", "Rude!");
					stringList.Add("Random", "Random");
					// Names are looked up like any other text. Several map to themselves in every
					// language, such as Katie and Rayen, while others change; Cowboy, for example,
					// becomes Vaquero in Spanish and Vaqueiro in Portuguese.
					stringList.Add("Sheriff", "Sheriff");
					stringList.Add("Machete", "Machete");
					stringList.Add("Katie", "Katie");
					stringList.Add("Butcher", "Butcher");
					stringList.Add("Tomahawk", "Tomahawk");
					stringList.Add("Gunslinger Jr", "Gunslinger Jr");
					stringList.Add("Cowboy", "Cowboy");
					stringList.Add("Cowgirl", "Cowgirl");
					stringList.Add("Chief", "Chief");
					stringList.Add("Gunslingirl", "Gunslingirl");
					stringList.Add("Blacksmith", "Blacksmith");
					stringList.Add("Miner", "Miner");
					stringList.Add("Rayen", "Rayen");
					// Here the key and the English value differ. GetTranslation("Vigilant")
					// returns "Vigilante" in English and Portuguese but "Vigilant" in Spanish, so
					// callers must pass the key spelling, not the displayed text.
					stringList.Add("Vigilant", "Vigilante");
					stringList.Add("Black Widow", "Black Widow");
					stringList.Add("Ranger", "Ranger");
					stringList.Add("Gunslinger", "Gunslinger");
					stringList.Add("Priest", "Priest");
					stringList.Add("Red Neck", "Red Neck");
					stringList.Add("Susan", "Susan");
					stringList.Add("Betty", "Betty");
					stringList.Add("Arthur", "Arthur");
					stringList.Add("Marcelo", "Marcelo");
					stringList.Add("Wanted", "Wanted");
						stringList.Add("Upgrade", "Upgrade");
						stringList.Add("Revolver", "Revolver");
						stringList.Add("Shotgun", "Shotgun");
						stringList.Add("Meelee", "Meelee");
						// Butcher Knife and Knife are separate keys, yet both become Cuchillo in
						// Spanish and Faca in Portuguese. Only keys have to be unique, so two
						// different labels can end up showing the same word.
						stringList.Add("Butcher Knife", "Butcher Knife");
						stringList.Add("Axe", "Axe");
						stringList.Add("Pickaxe", "Pickaxe");
						stringList.Add("Knife", "Knife");
						stringList.Add("Hammer", "Hammer");
						stringList.Add("Dual Guns", "Dual Guns");
						stringList.Add("Sight", "Sight");
						stringList.Add("Power Bullet", "Power Bullet");
						stringList.Add("Horse", "Horse");
					    stringList.Add("You got money in the bank!", "You got money in the bank!");
					    stringList.Add("Tap to open Westy West", "Tap to open Westy West");
					    stringList.Add("You got money!", "You got money!");
						stringList.Add("Downtown", "Downtown");
						stringList.Add("Bank", "Bank");
						stringList.Add("Page", "Page");
						stringList.Add("TAP TO START", "TAP TO START");
					    stringList.Add("YES", "YES");
					    stringList.Add("NO", "NO");
						stringList.Add("START", "START");
						stringList.Add("SETTINGS", "SETTINGS");
						stringList.Add("Credits", "Credits");
						stringList.Add("Artist", "Artist");
						stringList.Add("Programmer", "Programmer");
						stringList.Add("(this song)", "(this song)");
						stringList.Add("Created by:", "Created by:");
						stringList.Add("BLOOD", "BLOOD");
						stringList.Add("SHADOWS", "SHADOWS");
						stringList.Add("ATTACK BUTTON", "ATTACK BUTTON");
						stringList.Add("AUDIO", "AUDIO");
						// This key holds a real newline character between the two words. Only a
						// caller passing that same newline finds it; the same words joined by a
						// space miss and come back unchanged.
						stringList.Add("DISABLE\nAUDIO", "DISABLE\nAUDIO");
						stringList.Add("ENABLE\nAUDIO", "ENABLE\nAUDIO");
						stringList.Add("NOTIFICATIONS", "NOTIFICATIONS");
						stringList.Add("JOURNAL", "JOURNAL");
						stringList.Add("NEW QUESTS!!!", "NEW QUESTS!!!");
						// Verbs such as Kill, Destroy, Dig, Win, Make and Walk are stored apart
						// from the nouns further down, such as cactus, barrels and steps forward.
						// The table translates each piece on its own and holds no combined
						// phrases, so it does no per-language reordering across pieces.
						stringList.Add("Kill", "Kill");
						stringList.Add("Destroy", "Destroy");
						stringList.Add("Reach the next checkpoint", "Reach the next checkpoint");
						stringList.Add("Die on a bear trap", "Die on a bear trap");
						stringList.Add("Explode", "Explode");
						stringList.Add("Clear", "Clear");
						stringList.Add("Get kicked by a horse", "Get kicked by a horse");
						stringList.Add("Dig", "Dig");
						stringList.Add("Win", "Win");
						stringList.Add("Make", "Make");
						stringList.Add("Walk", "Walk");
						stringList.Add("cactus", "cactus");
						stringList.Add("boxes", "boxes");
						stringList.Add("barrels", "barrels");
						stringList.Add("scenarios", "scenarios");
						stringList.Add("gold nugget", "gold nugget");
						// Singular and plural are separate keys, gold nugget and gold nuggets. The
						// table does not inflect, so whoever builds the key has to pick the form
						// for the count, for example 1 versus 2.
						stringList.Add("gold nuggets", "gold nuggets");
						stringList.Add("dollars", "dollars");
						stringList.Add("steps forward", "steps forward");
						stringList.Add("WATCH!", "WATCH!");
						stringList.Add("REVIVE", "REVIVE");
						stringList.Add("Watch a video to open the gold chest!", "Watch a video to open the gold chest!");
						stringList.Add("Level", "Level");
						stringList.Add("Station", "Station");
						stringList.Add("GAME OVER", "GAME OVER");
					    stringList.Add("DUEL", "DUEL");
						stringList.Add("THE COPS ARRIVED", "THE COPS ARRIVED");
						stringList.Add("WANTED!", "WANTED!");
						// Tabs and newlines are part of both key and value. The English value
						// repeats them exactly, but the Spanish value drops the leading tab and
						// puts two tabs before duelo, so the text's shape can differ between
						// languages.
						stringList.Add("\tduel\n\t\ttime!", "\tduel\n\t\ttime!");
						stringList.Add("The cops\n\t\t\tarrived!", "The cops\n\t\t\tarrived!");
					    stringList.Add("QUESTS", "QUESTS");
					    stringList.Add("GOLD", "GOLD");
					    stringList.Add("Levels", "Levels");
					    stringList.Add("DOUBLE GOLD!!!", "DOUBLE GOLD!!!");
						// Capitalised fragments such as DIED ON and BUT HAD BEEN TO keep capitals
						// in their translations, while got, killed and and stay lowercase.
						// GetTranslation does no case change, so the case shown is whatever each
						// value stores.
						stringList.Add("DIED ON", "DIED ON");
						stringList.Add("Dead", "Dead");
						stringList.Add("GAVE UP ON", "GAVE UP ON");
						stringList.Add("BUT HAD BEEN TO", "BUT HAD BEEN TO");
						stringList.Add("BEST", "BEST");
						stringList.Add("BUT BROKE A RECORD!", "BUT BROKE A RECORD!");
						stringList.Add("JUST ARRIVED AND GOT KILLED!", "JUST ARRIVED AND GOT KILLED!");
						stringList.Add("JUST ARRIVED AND GAVE UP!", "JUST ARRIVED AND GAVE UP!");
						stringList.Add("got", "got");
						stringList.Add("killed", "killed");
						stringList.Add("and", "and");
						stringList.Add("as reward", "as reward");
						stringList.Add("was", "was");
						stringList.Add("a hero", "a hero");
						stringList.Add("a heroine", "a heroine");
						stringList.Add("a monster", "a monster");
						stringList.Add("an incompetent", "an incompetent");
						stringList.Add("a coward", "a coward");
						stringList.Add("a good man", "a good man");
						stringList.Add("a good woman", "a good woman");
						// the and the2 share the English value The, but Spanish gives El and La
						// and Portuguese gives O and A. The two keys therefore keep apart two
						// article forms that English shows as one.
						stringList.Add("the", "The");
						stringList.Add("the2", "The");
						// a and an are two keys in English only; Spanish maps both to un and
						// Portuguese maps both to um.
						stringList.Add("a", "a");
						stringList.Add("an", "an");
						stringList.Add("bandit", "bandit");
						stringList.Add("bandits", "bandits");
						// no bandits and no innocents are whole keys of their own. A lookup of no
						// by itself would miss, because the only similar key is NO and keys are
						// case-sensitive.
						stringList.Add("no bandits", "no bandits");
						stringList.Add("innocent", "innocent");
						stringList.Add("innocents", "innocents");
						stringList.Add("no innocents", "no innocents");
						stringList.Add("POWER", "POWER");
						stringList.Add("RANGE", "RANGE");
						stringList.Add("LIVES", "LIVES");
						stringList.Add("coins", "coins");
						stringList.Add("HOLD TO AIM", "HOLD TO AIM");
						stringList.Add("SWIPE TO MOVE", "SWIPE TO MOVE");
						stringList.Add("TAP TO SHOOT", "TAP TO SHOOT");
						// Inside this C# string, '' is two apostrophe characters, not an escaped
						// quotation mark. A caller must pass two apostrophes on each side of
						// ATTACK, plus the newline, to find this entry.
						stringList.Add("TAP THE ''ATTACK''\nBUTTON", "TAP THE ''ATTACK''\nBUTTON");
						stringList.Add("HOLD YOUR FINGER FOR A SECOND TO AIM", "HOLD YOUR FINGER FOR A SECOND TO AIM");
					    stringList.Add("Killing Innocents will bring the cops!", "Killing Innocents will bring the cops!");
					    stringList.Add("Bandits wear black hat and jacket!", "Bandits wear black hat and jacket!");
					    stringList.Add("Fed a wild animal with human food", "Fed a wild animal with human food");
						stringList.Add("This womanizer is stealing our wives", "This womanizer is stealing our wives");
						stringList.Add("Bodybuilding is making him a dangerous man", "Bodybuilding is making him a dangerous man");
						stringList.Add("This man encourages people to run to the woods", "This man encourages people to run to the woods");
						stringList.Add("Threw a whiskey cup at the piano player!", "Threw a whiskey cup at the piano player!");
						stringList.Add("We can't trust a man with this last name", "We can't trust a man with this last name");
						stringList.Add("Gang leader and bank robber", "Gang leader and bank robber");
						stringList.Add("Robbed a bank and a barber shop", "Robbed a bank and a barber shop");
						// Digits inside a key are plain text, and the lookup matches the whole
						// string. A key built with any other number finds nothing and is returned
						// as it was passed in.
						stringList.Add("Killed 5813498763572 innocent men", "Killed 5813498763572 innocent men");
						stringList.Add("Stole 5 horses and 3 cigarette packs", "Stole 5 horses and 3 cigarette packs");
						stringList.Add("Cheated on Cards", "Cheated on Cards");
						stringList.Add("Serial Chicken Killer", "Serial Chicken Killer");
						stringList.Add("Dresses offensive clothes", "Dresses offensive clothes");
						stringList.Add("Dug gold nuggets with bullets", "Dug gold nuggets with bullets");
						stringList.Add("Dropped his sister's birthday cake", "Dropped his sister's birthday cake");
						stringList.Add("Always get late to the church", "Always get late to the church");
						stringList.Add("Spat on the street", "Spat on the street");
						stringList.Add("Wakes up too early and annoys his neighbors", "Wakes up too early and annoys his neighbors");
						stringList.Add("This man is too good for this world", "This man is too good for this world");
						stringList.Add("Posts too much crap on the newsfeed", "Posts too much crap on the newsfeed");
						stringList.Add("Was randomly chosen to be killed", "Was randomly chosen to be killed");
						stringList.Add("Smells like horse shit", "Smells like horse shit");
						stringList.Add("Didn't pay the rent last month", "Didn't pay the rent last month");
						stringList.Add("He knows too much and is too talkative", "He knows too much and is too talkative");
						stringList.Add("Says people will get rewarded for shooting cactuses", "Says people will get rewarded for shooting cactuses");
						stringList.Add("Purposely stepped on a kitten", "Purposely stepped on a kitten");
						stringList.Add("Gives whiskey to horses", "Gives whiskey to horses");
						stringList.Add("Teaches bad words to native americans", "Teaches bad words to native americans");
						stringList.Add("We suspect he's an alien", "We suspect he's an alien");
						stringList.Add("Wants to waste money building a wall on our border", "Wants to waste money building a wall on our border");
					    stringList.Add("No time for questions, just kill this man, fast!", "No time for questions, just kill this man, fast!");
					    stringList.Add("You won\nthe amazing", "You won\nthe amazing");
						stringList.Add("To dig gold nuggets!", "To dig gold nuggets!");
                        stringList.Add("Do you like ''Westy West''?", "Do you like ''Westy West''?");
					    stringList.Add("Rate it and help us improve the game!", "Rate it and help us improve the game!");
						stringList.Add("I have a secret, tap 5 stars!", "I have a secret, tap 5 stars!");
						stringList.Add("What?", "What?");
						stringList.Add("Ok, you're not!", "Ok, you're not!");
						stringList.Add("Don't you like this awesome game?", "Don't you like this awesome game?");
						stringList.Add("It's not fair!\n :(", "It's not fair!\n :(");
						stringList.Add("Ok, we got it!", "Ok, we got it!");
						stringList.Add("We deserve better than that!\n:(", "We deserve better than that!\n:(");
						stringList.Add("Why?", "Why?");
						stringList.Add("It's so unfair!\n :(", "It's so unfair!\n :(");
						stringList.Add("Oh, come on!", "Oh, come on!");
						// Key and English value differ here. English players see One more, please?
						// while Spanish and Portuguese translate the longer key text, which keeps
						// the word for star.
						stringList.Add("One more star, please!", "One more, please?");
						stringList.Add("Ohhh, we love you too!", "Ohhh, we love you too!");
						stringList.Add("You're the best player in the world!", "You're the best player in the world!");
						stringList.Add("Seriously, we love you!", "Seriously, we love you!");
						stringList.Add("You're awesome!", "You're awesome!");
						stringList.Add("You have a good taste!", "You have a good taste!");
					    stringList.Add("You're our hero! We'll never forget that!", "You're our hero! We'll never forget that!");
						// This ends the English case. The if blocks below test the language again,
						// and for English neither of them adds anything.
						break;
					}
			}

			// Runs for Spanish after the switch has left stringList empty, so Add cannot meet an
			// English key already in the table.
			if(language == SystemLanguage.Spanish)
			{
				// Keys here have to match the English keys character for character, including
				// newlines, tabs and the doubled apostrophes. An entry with a differing key is
				// never found, and GetTranslation falls back to returning the caller's text.
				stringList.Add("Loading", "Cargando");
				stringList.Add("Restore purchases", "Restaurar compras");
				stringList.Add("Great deal!", "Gran oferta!");
				stringList.Add("Try this!", "Prueba esto!");
				stringList.Add("Equip", "Equipar");
				stringList.Add("A brave hero!", "Muy valiente!");
				stringList.Add("The classic revolver!", "El revólver clásico!");
				stringList.Add("Short range, big damage!", "Corto alcance, gran daño!");
				stringList.Add("Rude!", "Violento!");
				stringList.Add("Random", "Aleatorio");
				stringList.Add("Sheriff", "Sherif");
				stringList.Add("Machete", "Machete");
				stringList.Add("Katie", "Katie");
				stringList.Add("Butcher", "Carnicero");
				stringList.Add("Tomahawk", "Tomahawk");
				stringList.Add("Gunslinger Jr", "Pistolero Jr.");
				stringList.Add("Cowboy", "Vaquero");
				stringList.Add("Cowgirl", "Vaquera");
				stringList.Add("Chief", "Cacique");
				stringList.Add("Gunslingirl", "Pistolera");
				stringList.Add("Blacksmith", "Herrero");
				stringList.Add("Miner", "Minero");
				stringList.Add("Rayen", "Rayen");
				stringList.Add("Vigilant", "Vigilant");
				stringList.Add("Black Widow", "Viuda Negra");
				stringList.Add("Ranger", "Ranger");
				stringList.Add("Gunslinger", "Pistolero");
				stringList.Add("Priest", "Padre");
				stringList.Add("Red Neck", "Red Neck");
				stringList.Add("Susan", "Susan");
				stringList.Add("Betty", "Betty");
				stringList.Add("Arthur", "Arthur");
				stringList.Add("Marcelo", "Marcelo");
				stringList.Add("Wanted", "Se Busca");
				stringList.Add("Upgrade", "Mejoramiento");
				stringList.Add("Revolver", "Revólver");
				stringList.Add("Shotgun", "Escopeta");
				stringList.Add("Meelee", "Arma Blanca");
				stringList.Add("Butcher Knife", "Cuchillo");
				stringList.Add("Axe", "Hacha");
				stringList.Add("Pickaxe", "Piqueta");
				stringList.Add("Knife", "Cuchillo");
				stringList.Add("Hammer", "Martillo");
				stringList.Add("Dual Guns", "Armas Duales");
				stringList.Add("Sight", "Mira");
				stringList.Add("Power Bullet", "Bala Fuerte");
				stringList.Add("Horse", "Caballo");
				stringList.Add("You got money in the bank!", "Recibiste diñero en el Banco!");
				stringList.Add("Tap to open Westy West", "Toca para abrir Westy West");
				stringList.Add("You got money!", "Ganaste plata!");
				stringList.Add("Downtown", "Centro");
				stringList.Add("Bank", "Banco");
				stringList.Add("Page", "Página");
				stringList.Add("TAP TO START", "TOCA PARA INICIAR");
				stringList.Add("YES", "SI");
				stringList.Add("NO", "NO");
				stringList.Add("START", "INICIAR");
				stringList.Add("SETTINGS", "AJUSTES");
				stringList.Add("Credits", "Créditos");
				stringList.Add("Artist", "Artista");
				stringList.Add("Programmer", "Programador");
				stringList.Add("(this song)", "(esta canción)");
				stringList.Add("Created by:", "Creado por:");
				stringList.Add("BLOOD", "SANGRE");
				stringList.Add("SHADOWS", "SOMBRAS");
				stringList.Add("ATTACK BUTTON", "BOTÓN DE ATAQUE");
				stringList.Add("AUDIO", "AUDIO");
				stringList.Add("DISABLE\nAUDIO", "DESACTIVAR\nAUDIO");
				stringList.Add("ENABLE\nAUDIO", "ACTIVAR\nAUDIO");
				stringList.Add("NOTIFICATIONS", "NOTIFICACIONES");
				stringList.Add("JOURNAL", "DIARIO");
				stringList.Add("NEW QUESTS!!!", "MÁS MISIONES!!!");
				stringList.Add("Kill", "Matar");
				stringList.Add("Destroy", "Destruir");
				stringList.Add("Reach the next checkpoint", "Llegar en la proxima estación");
				stringList.Add("Die on a bear trap", "Morir en una trampa de oso");
				stringList.Add("Explode", "Explotar");
				stringList.Add("Clear", "Pasar");
				stringList.Add("Get kicked by a horse", "Sea golpeado por un caballo");
				stringList.Add("Dig", "Quebrar");
				stringList.Add("Win", "Ganar");
				// This key appears only in the Spanish block. In English and Portuguese the lookup
				// misses and GetTranslation returns Ganar unchanged, so all three languages
				// produce the same text for it.
				stringList.Add("Ganar", "Ganar");
				stringList.Add("Make", "Consigue");
				stringList.Add("Walk", "Camine");
				stringList.Add("cactus", "cactus");
				stringList.Add("boxes", "cajas");
				stringList.Add("barrels", "barriles");
				stringList.Add("scenarios", "escenarios");
				stringList.Add("gold nugget", "pepita de oro");
				stringList.Add("gold nuggets", "pepitas de oro");
				stringList.Add("dollars", "dólares");
				stringList.Add("steps forward", "pasos adelante");
				stringList.Add("WATCH!", "ASISTIR!");
				stringList.Add("REVIVE", "REVIVIR");
				stringList.Add("Watch a video to open the gold chest!", "Mira un video para abrir el baúl de oro!");
				stringList.Add("Level", "Nivel");
				stringList.Add("Station", "Estación");
				stringList.Add("GAME OVER", "FIN");
				stringList.Add("DUEL", "DUELO");
				stringList.Add("THE COPS ARRIVED", "LOS POLICÍAS LLEGARAN");
				stringList.Add("WANTED!", "PROCURADO!");
				stringList.Add("\tduel\n\t\ttime!", "¡Hora del\n\t\tduelo!");
				stringList.Add("The cops\n\t\t\tarrived!", "Los policías\n\t\tllegaran!");
				stringList.Add("QUESTS", "MISIONES");
				stringList.Add("GOLD", "PLATA");
				stringList.Add("Levels", "NIVELES");
				stringList.Add("DOUBLE GOLD!!!", "DOBLE PLATA!!!");
				stringList.Add("DIED ON", "MUERTO EN");
				stringList.Add("Dead", "Muerto");
				stringList.Add("GAVE UP ON", "RENUNCIÓ EN");
				stringList.Add("BUT HAD BEEN TO", "PERO HA ESTADO EN");
				stringList.Add("BEST", "MEJOR");
				stringList.Add("BUT BROKE A RECORD!", "PERO LOGRÓ UN RÉCORD!");
				stringList.Add("JUST ARRIVED AND GOT KILLED!", "LLEGÓ Y MURIÓ!");
				stringList.Add("JUST ARRIVED AND GAVE UP!", "LLEGÓ Y RENUNCIÓ!");
				stringList.Add("got", "ganó");
				stringList.Add("killed", "mató");
				stringList.Add("and", "y");
				stringList.Add("as reward", "como recompensa");
				stringList.Add("was", "fue");
				stringList.Add("a hero", "un héroe");
				stringList.Add("a heroine", "una heroína");
				stringList.Add("a monster", "un monstro");
				stringList.Add("an incompetent", "un incompetente");
				stringList.Add("a coward", "covarde");
				stringList.Add("a good man", "un hombre bueno");
				stringList.Add("a good woman", "una mujer buena");
				stringList.Add("the", "El");
				stringList.Add("the2", "La");
				stringList.Add("a", "un");
				stringList.Add("an", "un");
				stringList.Add("bandit", "bandido");
				stringList.Add("bandits", "bandidos");
				stringList.Add("no bandits", "ningún bandido");
				stringList.Add("innocent", "inocente");
				stringList.Add("innocents", "inocentes");
				stringList.Add("no innocents", "ningún inocente");
				stringList.Add("POWER", "FUERZA");
				stringList.Add("RANGE", "DISTANCIA");
				stringList.Add("LIVES", "VIDAS");
				stringList.Add("coins", "MONEDAS");
				// A value may add line breaks the key lacks. HOLD TO AIM becomes PRESIONAR, a
				// newline, then PARA APUNTAR, so this text takes two lines in Spanish and
				// Portuguese but one in English.
				stringList.Add("HOLD TO AIM", "PRESIONAR\nPARA APUNTAR");
				stringList.Add("SWIPE TO MOVE", "DESLIZAR PARA MOVER");
				stringList.Add("TAP TO SHOOT", "TOQUE PARA DISPARAR");
				stringList.Add("TAP THE ''ATTACK''\nBUTTON", "TOQUE EL BOTÓN\nDE ''ATTAQUE''");
				stringList.Add("HOLD YOUR FINGER FOR A SECOND TO AIM", "MANTENGA PRESIONADO 1 SEGUNDO PARA APUNTAR");
				stringList.Add("Killing Innocents will bring the cops!", "Matar inocentes traerá a la policía!");
				stringList.Add("Bandits wear black hat and jacket!", "Bandidos tienen sombrero y chaqueta negros!");
				stringList.Add("Fed a wild animal with human food", "Alimentó a un animal salvaje con comida humana");
				stringList.Add("This womanizer is stealing our wives", "Este mujeriego está robando a nuestras esposas");
				stringList.Add("Bodybuilding is making him a dangerous man", "El gimnasio lo está haciendo un hombre peligroso");
				stringList.Add("This man encourages people to run to the woods", "Este hombre anima la gente a correr a los bosques");
				stringList.Add("Threw a whiskey cup at the piano player!", "Lanzó un copo de whiskey en el pianista!");
				stringList.Add("We can't trust a man with this last name", "No podemos confiar en un hombre con este apellido");
				stringList.Add("Gang leader and bank robber", "Líder de cuadrilla y ladrón de bancos");
				stringList.Add("Robbed a bank and a barber shop", "Robó un banco y una barbería");
				stringList.Add("Killed 5813498763572 innocent men", "Mató 5813498763572 hombres inocentes");
				stringList.Add("Stole 5 horses and 3 cigarette packs", "Robó 5 caballos y 3 paquetes de cigarrillos");
				stringList.Add("Cheated on Cards", "Robó en el poker");
				stringList.Add("Serial Chicken Killer", "Asesino de pollos en serie");
				stringList.Add("Dresses offensive clothes", "Viste ropas ofensivas");
				stringList.Add("Dug gold nuggets with bullets", "Excavó pepitas de oro con balas");
				stringList.Add("Dropped his sister's birthday cake", "Dejó caer el pastel de cumpleaños de su hermana");
				stringList.Add("Always get late to the church", "Siempre llega tarde a la iglesia");
				stringList.Add("Spat on the street", "Escupidó en la calle");
				stringList.Add("Wakes up too early and annoys his neighbors", "Se despierta demasiado temprano y molesta a sus vecinos");
				stringList.Add("This man is too good for this world", "Este hombre es demasiado bueno para este mundo");
				stringList.Add("Posts too much crap on the newsfeed", "Deja mensajes estúpidas en el newsfeed");
				stringList.Add("Was randomly chosen to be killed", "Fue elegido al azar para ser asesinado");
				stringList.Add("Smells like horse shit", "Huele a mierda de caballo");
				stringList.Add("Didn't pay the rent last month", "No pagó el alquiler el mes pasado");
				stringList.Add("He knows too much and is too talkative", "Sabe demasiado y habla demasiado");
				stringList.Add("Says people will get rewarded for shooting cactuses", "Dice que la gente será recompensada por disparar en los cactus");
				stringList.Add("Purposely stepped on a kitten", "Pisó sobre un gatito");
				stringList.Add("Gives whiskey to horses", "Dio whisky a los caballos");
				stringList.Add("Teaches bad words to native americans", "Enseña palabras malas a los nativos americanos");
				stringList.Add("We suspect he's an alien", "Sospechamos que es un extraterrestre");
				stringList.Add("Wants to waste money building a wall on our border", "Quiere gastar dinero construyendo una muralla en nuestra frontera");
				stringList.Add("No time for questions, just kill this man, fast!", "No hay tiempo para preguntas, matalo, rápido!");
				stringList.Add("You won\nthe amazing", "Ganaste\nla increíble");
				stringList.Add("To dig gold nuggets!", "Para quebrar pepitas de oro!");
                stringList.Add("Do you like ''Westy West''?", "Le gusta ''Westy West''?");
				stringList.Add("Rate it and help us improve the game!", "Califica y ayudanos a mejorarlo!");
				stringList.Add("I have a secret, tap 5 stars!", "Tengo un secreto, toque 5 estrellas!");
				stringList.Add("What?", "¿Que?");
				stringList.Add("Ok, you're not!", "Ok, no es!");
				stringList.Add("Don't you like this awesome game?", "¿No le gusta el juego?");
				stringList.Add("It's not fair!\n :(", "No es justo!\n :(");
				stringList.Add("Ok, we got it!", "Ok, lo entendí!");
				stringList.Add("We deserve better than that!\n:(", "Merecemos más que eso!\n:(");
				stringList.Add("Why?", "¿Por qué?");
				stringList.Add("It's so unfair!\n :(", "Es muy injusto!\n :(");
				stringList.Add("Oh, come on!", "Oh, vamos!");
				stringList.Add("One more star, please!", "Una estrella más, por favor!");
				stringList.Add("Ohhh, we love you too!", "Ohhh, te amamos!");
				stringList.Add("You're the best player in the world!", "Tu es el mejor jugador del mundo!");
				stringList.Add("Seriously, we love you!", "En serio, te amamos!");
				stringList.Add("You're awesome!", "Tu es increíble!");
				stringList.Add("You have a good taste!", "Tienes un buen gusto!");
				// Last Spanish entry. The Portuguese test below is false for Spanish, so control
				// goes straight on to the log line.
				stringList.Add("You're our hero! We'll never forget that!", "Nunca olvidaremos eso!");
			}

			// Runs for Portuguese. Like the Spanish block, it starts from the empty dictionary the
			// switch left, so its keys need only be unique within this block.
			if(language == SystemLanguage.Portuguese)
			{
				stringList.Add("Loading", "Carregando");
				stringList.Add("Restore purchases", "Restaurar compras");
				stringList.Add("Great deal!", "Super oferta!");
				stringList.Add("Try this!", "Teste esse!");
				stringList.Add("Equip", "Equipar");
				stringList.Add("A brave hero!", "Muito valente!");
				stringList.Add("The classic revolver!", "O clássico calibre 38!");
				stringList.Add("Short range, big damage!", "Curto alcance, grande dano!");
				stringList.Add("Rude!", "Cruel!");
				stringList.Add("Random", "Aleatório");
				stringList.Add("Sheriff", "Xerife");
				stringList.Add("Machete", "Machete");
				stringList.Add("Katie", "Katie");
				stringList.Add("Butcher", "Açougueiro");
				stringList.Add("Tomahawk", "Tomahawk");
				stringList.Add("Gunslinger Jr", "Pistoleiro Jr.");
				stringList.Add("Cowboy", "Vaqueiro");
				stringList.Add("Cowgirl", "Vaqueira");
				stringList.Add("Chief", "Cacique");
				stringList.Add("Gunslingirl", "Pistoleira");
				stringList.Add("Blacksmith", "Ferreiro");
				stringList.Add("Miner", "Mineiro");
				stringList.Add("Rayen", "Rayen");
				stringList.Add("Vigilant", "Vigilante");
				stringList.Add("Black Widow", "Viúva Negra");
				stringList.Add("Ranger", "Ranger");
				stringList.Add("Gunslinger", "Pistoleiro");
				stringList.Add("Priest", "Padre");
				stringList.Add("Red Neck", "Red Neck");
				stringList.Add("Susan", "Susan");
				stringList.Add("Betty", "Betty");
				stringList.Add("Arthur", "Arthur");
				stringList.Add("Marcelo", "Marcelo");
				stringList.Add("Wanted", "Procurado");
				stringList.Add("Upgrade", "Melhorias");
				stringList.Add("Revolver", "Revólver");
				stringList.Add("Shotgun", "Espingarda");
				stringList.Add("Meelee", "Arma Branca");
				stringList.Add("Butcher Knife", "Faca");
				stringList.Add("Axe", "Machado");
				stringList.Add("Pickaxe", "Picareta");
				stringList.Add("Knife", "Faca");
				stringList.Add("Hammer", "Martelo");
				stringList.Add("Dual Guns", "Armas Duplas");
				stringList.Add("Sight", "Mira");
				stringList.Add("Power Bullet", "Bala Forte");
				stringList.Add("Horse", "Cavalo");
				stringList.Add("You got money in the bank!", "Você recebeu dinheiro no banco!");
				stringList.Add("Tap to open Westy West", "Toque para abrir Westy West!");
				stringList.Add("You got money!", "Você ganhou dinheiro!");
				stringList.Add("Downtown", "Centro");
				stringList.Add("Bank", "Banco");
				stringList.Add("Page", "Página");
				stringList.Add("TAP TO START", "TOQUE PARA INICIAR");
				stringList.Add("YES", "SIM");
				stringList.Add("NO", "NÂO");
				stringList.Add("START", "INICIAR");
				stringList.Add("SETTINGS", "AJUSTES");
				stringList.Add("Credits", "Créditos");
				stringList.Add("Artist", "Artista");
				stringList.Add("Programmer", "Programador");
				stringList.Add("(this song)", "(esta música)");
				stringList.Add("Created by:", "Criado por:");
				stringList.Add("BLOOD", "SANGUE");
				stringList.Add("SHADOWS", "SOMBRAS");
				stringList.Add("ATTACK BUTTON", "BOTÃO DE ATAQUE");
				stringList.Add("AUDIO", "ÁUDIO");
				stringList.Add("DISABLE\nAUDIO", "DESATIVAR\nÁUDIO");
				stringList.Add("ENABLE\nAUDIO", "ATIVAR\nÁUDIO");
				stringList.Add("NOTIFICATIONS", "NOTIFICAÇÕES");
				stringList.Add("JOURNAL", "JORNAL");
				stringList.Add("NEW QUESTS!!!", "MAIS MISSÕES!!!");
				stringList.Add("Kill", "Mate");
				stringList.Add("Destroy", "Destrua");
				stringList.Add("Reach the next checkpoint", "Chegue na próxima estação");
				stringList.Add("Die on a bear trap", "Morra numa armadilha");
				stringList.Add("Explode", "Exploda");
				stringList.Add("Clear", "Passe");
				stringList.Add("Get kicked by a horse", "Tome um coice");
				stringList.Add("Dig", "Quebre");
				stringList.Add("Win", "Ganhe");
				stringList.Add("Make", "Consiga");
				stringList.Add("Walk", "Dê");
				stringList.Add("cactus", "cactos");
				stringList.Add("boxes", "caixas");
				stringList.Add("barrels", "barris");
				stringList.Add("scenarios", "fases");
				stringList.Add("gold nugget", "pepita de ouro");
				stringList.Add("gold nuggets", "pepitas de ouro");
				stringList.Add("dollars", "dólares");
				stringList.Add("steps forward", "passos à frente");
				stringList.Add("WATCH!", "ASSISTIR!");
				stringList.Add("REVIVE", "REVIVER");
				stringList.Add("Watch a video to open the gold chest!", "Assista um vídeo para abrir o baú de ouro!");
				stringList.Add("Level", "Fase");
				stringList.Add("Station", "Estação");
				stringList.Add("GAME OVER", "MORTO!");
				stringList.Add("DUEL", "DUELO");
				stringList.Add("THE COPS ARRIVED", "OS TIRAS CHEGARAM");
				stringList.Add("WANTED!", "PROCURADO!");
				stringList.Add("\tduel\n\t\ttime!", "Hora do\n\t\tduelo!");
				stringList.Add("The cops\n\t\t\tarrived!", "Os tiras\n\t\tchegaram!");
				stringList.Add("QUESTS", "MISSÕES");
				stringList.Add("GOLD", "OURO");
				stringList.Add("Levels", "FASES");
				stringList.Add("DOUBLE GOLD!!!", "DOBRAR O OURO!");
				stringList.Add("DIED ON", "FALECEU NA");
				stringList.Add("Dead", "Morto");
				stringList.Add("GAVE UP ON", "DESISTIU NA");
				stringList.Add("BUT HAD BEEN TO", "MAS JÁ ESTEVE NA");
				stringList.Add("BEST", "MELHOR");
				stringList.Add("BUT BROKE A RECORD!", "MAS BATEU UM RECORDE!");
				stringList.Add("JUST ARRIVED AND GOT KILLED!", "MAL CHEGOU E JÁ MORREU!");
				stringList.Add("JUST ARRIVED AND GAVE UP!", "CHEGOU E JÁ DESISTIU!");
				stringList.Add("got", "conseguiu");
				stringList.Add("killed", "matou");
				stringList.Add("and", "e");
				stringList.Add("as reward", "como recompensa");
				stringList.Add("was", "foi");
				stringList.Add("a hero", "um herói");
				stringList.Add("a heroine", "uma heroína");
				stringList.Add("a monster", "um monstro");
				stringList.Add("an incompetent", "um incompetente");
				stringList.Add("a coward", "covarde");
				stringList.Add("a good man", "um bom homem");
				stringList.Add("a good woman", "uma boa mulher");
				stringList.Add("the", "O");
				stringList.Add("the2", "A");
				stringList.Add("a", "um");
				stringList.Add("an", "um");
				// Here innocents come before bandits, unlike in the other blocks. The order of Add
				// calls has no effect on lookups; only the set of keys and values matters.
				stringList.Add("innocent", "inocente");
				stringList.Add("innocents", "inocentes");
				stringList.Add("no innocents", "nenhum inocente");
				stringList.Add("bandit", "bandido");
				stringList.Add("bandits", "bandidos");
				stringList.Add("no bandits", "nenhum bandido");
				stringList.Add("POWER", "FORÇA");
				stringList.Add("RANGE", "ALCANCE");
				stringList.Add("LIVES", "VIDAS");
				stringList.Add("coins", "MOEDAS");
				stringList.Add("HOLD TO AIM", "SEGURE\nPARA MIRAR");
				stringList.Add("SWIPE TO MOVE", "ARRASTE PARA ANDAR");
				stringList.Add("TAP TO SHOOT", "TOQUE PARA ATIRAR");
				stringList.Add("TAP THE ''ATTACK''\nBUTTON", "TOQUE O BOTÃO\nDE ''ATAQUE''");
				stringList.Add("HOLD YOUR FINGER FOR A SECOND TO AIM", "MANTENHA O DEDO PRESSIONADO 1 SEGUNDO PARA MIRAR");
				stringList.Add("Killing Innocents will bring the cops!", "Matar inocentes te tornará procurado pela polícia!");
				stringList.Add("Bandits wear black hat and jacket!", "Bandidos vestem chapéu e jaqueta pretos!");
				stringList.Add("Fed a wild animal with human food", "Deu comida humana a um animal selvagem");
				stringList.Add("This womanizer is stealing our wives", "Este cafajeste está roubando nossas mulheres");
				stringList.Add("Bodybuilding is making him a dangerous man", "A musculação o transformou num homem perigoso");
				stringList.Add("This man encourages people to run to the woods", "Este homem incentiva pessoas a fugirem para as florestas");
				stringList.Add("Threw a whiskey cup at the piano player!", "Jogou um copo de whiskey no pianista!");
				stringList.Add("We can't trust a man with this last name", "Não podemos confiar numa pessoa com um sobrenome destes");
				stringList.Add("Gang leader and bank robber", "Líder de gangue e assaltante de bancos");
				stringList.Add("Robbed a bank and a barber shop", "Roubou um banco e uma barbearia");
				stringList.Add("Killed 5813498763572 innocent men", "Matou 5813498763572 homens inocentes");
				stringList.Add("Stole 5 horses and 3 cigarette packs", "Roubou 5 cavalos e 3 maços de cigarro");
				stringList.Add("Cheated on Cards", "Trapaceou no Poquer");
				stringList.Add("Serial Chicken Killer", "Assassino de galinhas em série");
				stringList.Add("Dresses offensive clothes", "Veste roupas muito ofensivas aos nossos valores");
				stringList.Add("Dug gold nuggets with bullets", "Garimpou pepitas de ouro à tiros");
				stringList.Add("Dropped his sister's birthday cake", "Derrubou o bolo de aniversário da irmã");
				stringList.Add("Always get late to the church", "Sempre chega atrasado à Igreja");
				stringList.Add("Spat on the street", "Vive cuspindo nas ruas");
				stringList.Add("Wakes up too early and annoys his neighbors", "Acorda muito cedo e irrita os vizinhos");
				stringList.Add("This man is too good for this world", "Este homem é bom demais para este mundo cruel");
				stringList.Add("Posts too much crap on the newsfeed", "Publica muita porcaria no mural de notícias");
				stringList.Add("Was randomly chosen to be killed", "Foi escolhido aleatoriamente para morrer");
				stringList.Add("Smells like horse shit", "Cheira à merda de cavalo");
				stringList.Add("Didn't pay the rent last month", "Não pagou o aluguel do mês passado");
				stringList.Add("He knows too much and is too talkative", "Este homem sabe e fala demais");
				stringList.Add("Says people will get rewarded for shooting cactuses", "Recompensa pessoas por atirarem em cactos");
				stringList.Add("Purposely stepped on a kitten", "Tropeçou num gatinho propositalmente");
				stringList.Add("Gives whiskey to horses", "Dá whiskey aos cavalos da cidade");
				stringList.Add("Teaches bad words to native americans", "Ensinou palavrões para os povos nativos");
				stringList.Add("We suspect he's an alien", "Suspeitamos que seja um alienígena");
				stringList.Add("Wants to waste money building a wall on our border", "Quer gastar dinheiro construindo um muro na fronteira");
				stringList.Add("No time for questions, just kill this man, fast!", "Sem tempo para perguntas, apenas mate este homem, rápido!");
				// The \n is a real line break, so the Portuguese text, like the English key,
				// breaks the line after its first two words.
				stringList.Add("You won\nthe amazing", "Você ganhou\na incrível");
				stringList.Add("To dig gold nuggets!", "Para quebrar pepitas de ouro!");
                stringList.Add("Do you like ''Westy West''?", "Você gostou do ''Westy West''?");
				stringList.Add("Rate it and help us improve the game!", "Avalie e nos ajude a melhorar!");
				stringList.Add("I have a secret, tap 5 stars!", "Tenho um segredo, selecione 5 estrelas!");
				stringList.Add("What?", "Que?");
				stringList.Add("Ok, you're not!", "Ok, você não é!");
				stringList.Add("Don't you like this awesome game?", "Você não gostou desse jogão?");
				stringList.Add("It's not fair!\n :(", "Não é justo!\n :(");
				stringList.Add("Ok, we got it!", "Tudo bem, entendi!");
				stringList.Add("We deserve better than that!\n:(", "Nós merecemos mais que isso!\n:(");
				stringList.Add("Why?", "Por quê?");
				stringList.Add("It's so unfair!\n :(", "Que injustiça!\n :(");
				stringList.Add("Oh, come on!", "Ah, vamos lá!");
				stringList.Add("One more star, please!", "Mais uma estrela, por favor?");
				stringList.Add("Ohhh, we love you too!", "Ohhh, nós também te amamos!");
				stringList.Add("You're the best player in the world!", "Você é o melhor jogador do mundo!");
				stringList.Add("Seriously, we love you!", "Sério, nós te amamos!");
				stringList.Add("You're awesome!", "Você é incrível!");
				stringList.Add("You have a good taste!", "Você tem bom gosto!");
				stringList.Add("You're our hero! We'll never forget that!", "Você é nosso herói! Nunca vamos esquecer disso!");
			}

			// Writes to the Unity console, where the color tag is console rich text. The enum is
			// concatenated by name and reflects the fallback, so a French device logs "Chosen
			// language English".
			Debug.Log("<color=yellow>Chosen language " + language + "</color>");
			// Reached only after every Add succeeded. If one had thrown, control would leave the
			// method before this line, the flag would stay false, and a later call would rebuild
			// from a new dictionary.
			isLanguageSet = true;
		}
	}
	
	/// <summary>
	/// Returns the stored text for a key, or the key itself when there is no entry, so a missing
	/// entry shows the source text instead of failing. Example: after SetLanguage(Portuguese),
	/// "Horse" gives "Cavalo" and "horse" gives "horse" because keys are case-sensitive; before any
	/// SetLanguage call, "Horse" gives "Horse".
	/// </summary>
	public static string GetTranslation(string stringToTranslate)
	{
		// ContainsKey throws ArgumentNullException for a null key, so a null argument raises an
		// exception instead of reaching the fallback.
		if(stringList.ContainsKey(stringToTranslate))
		{
			// The key is known to be present at this point, so the indexer returns the current
			// language's value and cannot throw KeyNotFoundException.
			return stringList[stringToTranslate];
		}
		else
		{
			// The fallback is the argument itself, which for the keys used in this table is the
			// English source text.
			return stringToTranslate;
		}
	}
}
