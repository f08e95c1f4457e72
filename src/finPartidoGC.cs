/*
 * Runs the stats screen between quarters and at the end of the match. onFrame0 hides the in-game
 * HUD, restoring it on unload, and reads the quarter from MatchManager. It then fills the scores,
 * quarter results, totals and each side's best player from the static m_home and m_away, which
 * must be set before it loads. After the fourth quarter Continue opens the best-player screen;
 * earlier it sends the end-of-timeout message and shows the waiting overlay. Update counts down
 * the break and presses Continue itself when time runs out before the fourth quarter.
 */
using UnityEngine;

public class finPartidoGC : newSprite {
    #region Singleton.
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever this screen is not loaded.
    /// </summary>
    private static finPartidoGC m_instance = null;
    /// <summary>
    /// Also read by mejorJugadorGC to choose the best player.
    /// </summary>
    public static quarterStats m_home = null;
    public static quarterStats m_away = null;
    private newCharacter m_timer;
    private newCharacter m_timer2;
    /// <summary>
    /// The quarter just played; 4 marks the end of the match.
    /// </summary>
    private int m_cuarto = 1;

    public static finPartidoGC instance{get{return m_instance;}}
    #endregion

    void Awake(){
        m_instance = this;
    }

    public override void OnDestroy () {
        m_instance = null;
        base.OnDestroy ();
    }


	public void onFrame0() {
        if(inGameGC.instance!=null) inGameGC.instance.visible = false;

        onUnload = delegate(newCharacter _this) {
            if(inGameGC.instance!=null) inGameGC.instance.visible = true;
        };
        
        // Only visible before the fourth quarter.
        getChildByName("botRealizarCambios").onRelease = delegate(newCharacter _chr) {
            newRoot.loadMovie("medioTiempo",delegate(newCharacter _this){
                unloadMovie();
            },precargaIngameGC.container);
        };

        getChildByName("botContinuar").onRelease = delegate(newCharacter _chr) {
            if(m_cuarto==4){
                newRoot.loadMovie("mejorJugador",delegate(newCharacter _this){
                    unloadMovie();
                },precargaIngameGC.container);
            }else{
                // Sends five -1 player entries, twelve -1 card entries and twelve zero change
                // flags.
                sendServerInfo(new []{-1,-1,-1,-1,-1},new []{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1},new byte[12]);
                // This overlay also marks that Continue has already fired, which Update checks.
                getChildByName("mcEsperar").visible = true;
            }
        };

        m_cuarto = MatchManager.instance !=null ? MatchManager.instance.quarter : 1;

        if(m_cuarto<4){
            // Values below 1 clamp to 1. The title text ID is 10089 plus the quarter, so quarter 2
            // reads 10091.
            if(m_cuarto<1) m_cuarto = 1;
            getChildByName("txtTitulo").text = newLocalization.getTextByID(10089 + m_cuarto);
            getChildByName("botRealizarCambios").visible = true;
        }else{
            getChildByName("botRealizarCambios").visible = false;
        }
        
        getChildByName("mcLogoHome").texture = BasketTeam.me.logo;
        getChildByName("txtNombreHome").text = BasketTeam.me.descriptor.shortName;
        // The "00" format pads to two digits, so 7 shows as "07".
        getChildByName("txtMarcadorHome").text = m_home.m_points.ToString("00");

        getChildByName("txtMarcadorAway").text = m_away.m_points.ToString("00");
        getChildByName("txtNombreAway").text = BasketTeam.you.descriptor.shortName;
        getChildByName("mcLogoVisitante").texture = BasketTeam.you.logo;
        
        newCharacter cuartos = getChildByName("mcCuartos");
            // setQuarter hides quarters that have not been played yet.
            setQuarter(1, cuartos.getChildByName("mcCuartoRes0"),m_home.m_pointsQ1,m_away.m_pointsQ1);
            setQuarter(2, cuartos.getChildByName("mcCuartoRes1"),m_home.m_pointsQ2,m_away.m_pointsQ2);
            setQuarter(3, cuartos.getChildByName("mcCuartoRes2"),m_home.m_pointsQ3,m_away.m_pointsQ3);
            setQuarter(4, cuartos.getChildByName("mcCuartoRes3"),m_home.m_pointsQ4,m_away.m_pointsQ4);

        // Both sides share one panel, and the suffix selects the Home or Away text fields.
        setData(getChildByName("mcDatosPartido"), "Home", m_home);
        setData(getChildByName("mcDatosPartido"), "Away", m_away);

        setBestPlayer(getChildByName("mcBestHome"), m_home);
        setBestPlayer(getChildByName("mcBestAway"), m_away);

        getChildByName("mcEsperar").visible = false;
        getChildByName("mcEsperar.mcVelo").onRollOver = delegate(newCharacter _this) {};
        if(m_cuarto==4){
            getChildByName("mcTiempo").visible=false;
        }
        m_timer = getChildByName("mcTiempo.txtTiempoRestante");
        m_timer2 = getChildByName("mcEsperar.txtTime");
        
	}

    private void sendServerInfo(int[] _players, int[] _cards, byte[] _cardsChanged){
        CNetwork.getMessage<CMSGMNGEndTimeOut>().sendData(0, _players, _cards, _cardsChanged, false);
        if(MatchManager.instance!=null) MatchManager.instance.sendBeginQuarter();
    }
    private void setData(newCharacter _chr, string _tail, quarterStats _stats){
        // Percentages are rounded, and zero attempts show 0% instead of dividing by zero. Example:
        // 3 of 4 gives 75.
        int tl = _stats.m_free_throw_attempted == 0 ? 0 : Mathf.RoundToInt(_stats.m_free_throw_made * 100f / _stats.m_free_throw_attempted);
        int t2 = _stats.m_two_points_attempted == 0 ? 0 : Mathf.RoundToInt(_stats.m_two_points_made * 100f / _stats.m_two_points_attempted);
        int t3 = _stats.m_three_points_attempted == 0 ? 0 : Mathf.RoundToInt(_stats.m_three_points_made * 100f / _stats.m_three_points_attempted);
        // Away texts put the percentage after the made/attempted count, and Home texts before it.
        if(_tail=="Away"){ 
            _chr.getChildByName("txtTL"+_tail).text = _stats.m_free_throw_made.ToString() + "/" + _stats.m_free_throw_attempted.ToString() + "("+tl+"%)";
            _chr.getChildByName("txtT2"+_tail).text = _stats.m_two_points_made.ToString() + "/" + _stats.m_two_points_attempted.ToString() + "("+t2+"%)";
            _chr.getChildByName("txtT3"+_tail).text = _stats.m_three_points_made.ToString() + "/" + _stats.m_three_points_attempted.ToString() + "("+t3+"%)";
        }else{
            _chr.getChildByName("txtTL"+_tail).text = "("+tl+"%)" + _stats.m_free_throw_made.ToString() + "/" + _stats.m_free_throw_attempted.ToString();
            _chr.getChildByName("txtT2"+_tail).text = "("+t2+"%)" + _stats.m_two_points_made.ToString() + "/" + _stats.m_two_points_attempted.ToString();
            _chr.getChildByName("txtT3"+_tail).text = "("+t3+"%)" + _stats.m_three_points_made.ToString() + "/" + _stats.m_three_points_attempted.ToString(); 
        }
        _chr.getChildByName("txtRB"+_tail).text = _stats.m_total_rebounds.ToString();
        _chr.getChildByName("txtAS"+_tail).text = _stats.m_total_assists.ToString();
        _chr.getChildByName("txtPE"+_tail).text = _stats.m_total_turnovers.ToString();
        _chr.getChildByName("txtRC"+_tail).text = _stats.m_total_recovers.ToString();
        _chr.getChildByName("txtFA"+_tail).text = _stats.m_total_fouls.ToString();
        _chr.getChildByName("txtTP"+_tail).text = _stats.m_total_blocks.ToString();
        _chr.getChildByName("txtVA"+_tail).text = _stats.m_rating.ToString();
    }

    private void setBestPlayer(newCharacter _chr, quarterStats _stats){
        // Without a MatchManager the best-player panels keep whatever they already show.
        if(MatchManager.instance==null) return;
        teamDescriptor.playerDescriptor ply = MatchManager.instance.getPlayerDescriptorByID(_stats.m_BestPlayerID);
        _chr.getChildByName("mcCara").texture = ply.front;
        _chr.getChildByName("txtNombre").text = ply.modelDescriptor.nick;
        _chr.getChildByName("txtPuntos").text = _stats.m_BestPlayerPoints.ToString();
        _chr.getChildByName("txtAsistencias").text = _stats.m_BestPlayerAssists.ToString();
        _chr.getChildByName("txtRebotes").text = _stats.m_BestPlayerRebounds.ToString();
        _chr.getChildByName("txtValoracion").text = _stats.m_BestPlayerRating.ToString();
    }

    /// <summary>
    /// Frames: a side behind shows 0, a side ahead shows 1, and a tie shows 2 on both. Example: 20
    /// to 18 puts home on 1 and away on 0.
    /// </summary>
    private void setQuarter(int _quarter, newCharacter _chr, int _home, int _away){
        if(_quarter<=m_cuarto) {
            _chr.visible = true;
            _chr.getChildByName("txtHome").text = _home.ToString();
            _chr.getChildByName("txtAway").text = _away.ToString();
            _chr.getChildByName("mcIndHome").gotoAndStop(_home<_away ? 0 : _home>_away ? 1 : 2);
            _chr.getChildByName("mcIndAway").gotoAndStop(_home<_away ? 1 : _home>_away ? 0 : 2);
        } else {
            _chr.visible = false;
        }
    }

    void Update(){
        // Seconds left are the break length minus the real time since it began, rounded. Example:
        // length 60 with 15.4 s gone gives 45.
        int val = Mathf.RoundToInt(Stats.lengthBreakTime - (Time.realtimeSinceStartup - Stats.startBreakTime));
        if(val<0 ){
            val = 0;
            // The overlay check makes the automatic Continue fire only once. At the fourth quarter
            // the player has to press it.
            if(m_cuarto!=4 && !getChildByName("mcEsperar").visible){
                // The handler ignores its argument, so null is enough.
                getChildByName("botContinuar").onRelease(null);
            }
        }
        if(m_timer != null) m_timer.text = val.ToString("00");
        if(m_timer2 != null) m_timer2.text = val.ToString("00");
    }
        
}
