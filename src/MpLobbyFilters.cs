using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;

#if UNITY_4_9
using Random = UnityEngine.Random;
#endif

public class MpLobbyFilters : MonoBehaviour
{
    struct FilterData 
    {
        public int id;
        public int code;
        public bool state;
        public string name;

        public FilterData(int id, int code) : this(id, code, "") 
        {
        }

        public FilterData(int id, int code, string name)
        {
            this.id = id;
            this.code = code;
            this.state = false;
            this.name = name;
        }
    }

    public Image[] imageGames;
    public Text[] textNameGame;
    public Text[] textNameGamePreview;

    public Image[] imageGameBack;
    public Sprite spriteGameEnable;
    public Sprite spriteGameDisable;

    public Image[] imageLimit;
    public Image[] imagePlayers;

    public Text[] textLimit;
    public Text[] textPlayers;
    public Text[] textBets;

    public Text textButtonReset;
    public Text textButtonCancel;
    public Text textButtonApply;

    public Text textHeaderLimit;
    public Text textHeaderPlayers;
    public Text textHeaderBets;

    public Sprite spriteDarkRect;
    public Sprite spriteLightRect;

    public Color colorLightText;
    public Color colorDarkText;

    public MpLobbyFilterBet filterBet;
    public bool IsMultiSelect;

    FilterData[] dataGames = new FilterData[]
    {
        new FilterData(1, 9),
        new FilterData(2, 10),
        new FilterData(3, 11),
    };

    FilterData[] dataPlayers = new FilterData[]
    {
        new FilterData(0, 2),
        new FilterData(1, 3),
        new FilterData(2, 4),
    };

    FilterData[] dataLimit = new FilterData[]
    {
        new FilterData(0, 25),
        new FilterData(1, 50),
        new FilterData(2, 100),
        new FilterData(2, 200),
    };

    FilterData[] dataBet = new FilterData[]
    {
        new FilterData(1, 25),
        new FilterData(2, 50),
        new FilterData(3, 100),
        new FilterData(4, 250),
        new FilterData(5, 500),
        new FilterData(6, 1000),
        new FilterData(7, 2500),
        new FilterData(8, 5000),
        new FilterData(0, 10000),
    };

    public event Action<RoomData> OnCreate;
    public event Action<string> OnApply;

    public int CountPlayers { get { return dataPlayers.Length; } }
    public int CountLimit { get { return dataLimit.Length; } }

    public void Show(bool mode)
    {
        IsMultiSelect = mode;

        if(IsMultiSelect)
        {
            Load();
        }
        else
        {
            int saved = PlayerPrefs.GetInt("mp_filter_create_game", 2);

            SetStateActive((saved >> 24) & 0xFF, dataGames);
            SetStateActive((saved >> 16) & 0xFF, dataPlayers);
            SetStateActive((saved >> 8) & 0xFF, dataLimit);

            filterBet.PointBet = saved & 0xFF;

            UpdateFilterGames();
            UpdateFilterPlayers();
            UpdateFilterLimit();
        }

        filterBet.SetMode(mode);
    }

    public void Hide()
    {
        Load();
    }

    public void Reset()
    {
        if(IsMultiSelect) 
        {
            for(int i=0; i<dataGames.Length; i++)
            {
                dataGames[i].state = true;
            }
            UpdateFilterGames();

            for(int i=0; i<dataPlayers.Length; i++)
            {
                dataPlayers[i].state = true;
            }
            UpdateFilterPlayers();

            for(int i=0; i<dataLimit.Length; i++)
            {
                dataLimit[i].state = true;
            }
            UpdateFilterLimit();

            filterBet.Reset();
        }

        Save();
    }

    public List<int> GetSelectPlayers()
    {
        List<int> list = new List<int>(dataPlayers.Length);

        for(int i=0; i<dataPlayers.Length; i++)
        {
            if(dataPlayers[i].state) list.Add(dataPlayers[i].code);
        }

        return list;
    }

    public List<int> GetSelectLimit()
    {
        List<int> list = new List<int>(dataLimit.Length);

        for(int i=0; i<dataLimit.Length; i++)
        {
            if(dataLimit[i].state) list.Add(dataLimit[i].code);
        }

        return list;
    }

    public int[] GetSelectBet()
    {        
        return new int[] { dataBet[filterBet.MinBet].code, dataBet[filterBet.MaxBet].code };
    }

    public string GetFilter()
    {
        StringBuilder sb = new StringBuilder();

        for(int i=0, count=0; i<dataPlayers.Length; i++)
        {
            if(dataPlayers[i].state)
            {
                if(count++ > 0) sb.Append(',');
                sb.Append(dataPlayers[i].code);
            }
        }

        sb.Append('|');

        for(int i=filterBet.MinBet; i<filterBet.MaxBet; i++)
        {
            sb.Append(dataBet[i].code.ToString() + ',');
        }

        sb.Append(dataBet[filterBet.MaxBet].code + "|");

        for(int i=0, count=0; i<dataGames.Length; i++)
        {
            if(dataGames[i].state)
            {
                if(count++ > 0) sb.Append(',');
                sb.Append(dataGames[i].code);
            }
        }

        return sb.ToString();
    }

    public void OnClickGame(int index)
    {
        OnClickDataFilter(dataGames, index);
        UpdateFilterGames();
    }

    public void OnClickPlayer(int index)
    {
        OnClickDataFilter(dataPlayers, index);        
        UpdateFilterPlayers();
    }

    public void OnClickLimit(int index)
    {
        OnClickDataFilter(dataLimit, index);      
        UpdateFilterLimit();
    }

    void OnClickDataFilter(FilterData[] data, int index)
    {
        if(IsMultiSelect)
        {
            data[index].state = !data[index].state;

            bool anySelected = false;

            for(int i=0; i<data.Length; i++)
            {
                anySelected |= data[i].state;
            }

            if(!anySelected) data[index].state = true;
        }
        else
        {
            for(int i=0; i<data.Length; i++)
            {
                data[i].state = false;
            }

            data[index].state = true;
        }
    }

    public void OnClickApply()
    {
        if(IsMultiSelect)
        {
            Save();

            OnApply(GetFilter());
        }
        else
        {
            RoomData data = new RoomData();

            int game = 0;

            for(int i=0; i<dataGames.Length; i++)
            {
                if(dataGames[i].state)
                {
                    data.Game = dataGames[game = i].code;
                }
            }

            int players = 0;

            for(int i=0; i<dataPlayers.Length; i++)
            {
                if(dataPlayers[i].state)
                {
                    data.RoomSize = dataPlayers[players = i].code;
                }
            }

            int limits = 0;

            for(int i=0; i<dataLimit.Length; i++)
            {
                if(dataLimit[i].state)
                {
                    data.Limit = dataLimit[limits = i].code;
                }
            }
            
            data.Bet = dataBet[filterBet.PointBet].code;
            data.Name = TextManager.GetString("textYou");

            OnCreate(data);

            data.SetCreateInfo(EnvironmentDomino.UserAvatarURL, EnvironmentDomino.UserName);

            PlayerPrefs.SetInt("mp_filter_create_game", (((game << 8) + players << 8) + limits << 8) + filterBet.PointBet);
        }        
    }

    void Awake()
    {
        for(int i=0; i<dataBet.Length; i++)
        {
            if(dataBet[i].code > 1000)
            {
                textBets[i].text = (dataBet[i].code/1000d).ToString() + "k";
            }
            else
            {
                textBets[i].text = dataBet[i].code.ToString();
            }
        }
    }

	void Start ()
    {
        Load();

        for(int i=0; i<dataGames.Length; i++)
        {
            dataGames[i].name = RoomData.GetGameTitle(dataGames[i].code);
            textNameGame[i].text = dataGames[i].name;
            textNameGamePreview[i].text = dataGames[i].name;
        }

        textButtonReset.text  = TextManager.GetString("buttonReset");
        textButtonCancel.text = TextManager.GetString("buttonCancel");
        textButtonApply.text  = TextManager.GetString("buttonApply");

        textHeaderPlayers.text = TextManager.GetString("textFilterPlayers");
        textHeaderLimit.text = TextManager.GetString("textFilterLimit");
        textHeaderBets.text = TextManager.GetString("textFiltrBets");
	}

    void UpdateFilterGames()
    {
        for(int i=0; i<dataGames.Length; i++)
        {
            Color color = dataGames[i].state ? colorDarkText : colorLightText;

            textNameGame[i].color = color;
            imageGames[i].color = color;
            imageGameBack[i].sprite = dataGames[i].state ? spriteGameEnable : spriteGameDisable;
        }
    }

    void UpdateFilterPlayers()
    {
        for(int i=0; i<dataPlayers.Length; i++)
        {
            imagePlayers[i].sprite = dataPlayers[i].state ? spriteLightRect : spriteDarkRect;
            textPlayers[i].color = dataPlayers[i].state ? colorDarkText : colorLightText;
        }        
    }

    void UpdateFilterLimit()
    {
        for(int i=0; i<dataLimit.Length; i++)
        {
            imageLimit[i].sprite = dataLimit[i].state ? spriteLightRect : spriteDarkRect;
            textLimit[i].color = dataLimit[i].state ? colorDarkText : colorLightText;
        }
    }

    void SetStateActive(int index, FilterData[] dataArray)
    {
        for(int i=0; i<dataArray.Length; i++)
        {
            dataArray[i].state = (index == i);
        }
    }

    void Save()
    {
        int value = 0;
        for(int i=0; i<dataGames.Length; i++)
        {
            value = (value + (dataGames[i].state ? 1 : 0)) << 1;
        }
        PlayerPrefs.SetInt("mp_filter_games", value);

        value = 0;
        for(int i=0; i<dataPlayers.Length; i++)
        {
            value = (value + (dataPlayers[i].state ? 1 : 0)) << 1;
        }
        PlayerPrefs.SetInt("mp_filter_players", value);

        value = 0;
        for(int i=0; i<dataLimit.Length; i++)
        {
            value = (value + (dataLimit[i].state ? 1 : 0)) << 1;
        }
        PlayerPrefs.SetInt("mp_filter_limits", value);
    }

    void Load()
    {
        int value = PlayerPrefs.GetInt("mp_filter_games", 0xFFFF);

        for(int i=dataGames.Length-1; i>=0; i--)
        {
            value >>= 1;

            dataGames[i].state = (value & 0x01) == 0x01;
        }

        UpdateFilterGames();

        value = PlayerPrefs.GetInt("mp_filter_players", 0xFFFF);

        for(int i=dataPlayers.Length-1; i>=0; i--)
        {
            value >>= 1;

            dataPlayers[i].state = (value & 0x01) == 0x01;

            textPlayers[i].text = dataPlayers[i].code.ToString();
        }

        UpdateFilterPlayers();

        value = PlayerPrefs.GetInt("mp_filter_limits", 0xFFFF);

        for(int i=dataLimit.Length-1; i>=0; i--)
        {
            value >>= 1;

            dataLimit[i].state = (value & 0x01) == 0x01;

            textLimit[i].text = dataLimit[i].code.ToString();
        }

        UpdateFilterLimit();
    }
}
