/*
 * Stock item with fiscal codes, fuel data, crop, group, and two units of measure loaded lazily.
 * Unidade and UnidadeDeMedidaTributavel fetch their unit through the repository on first read and
 * cache it. Setting the matching id clears that cache, so the next read fetches again. A unit that
 * cannot be found makes the read throw instead of returning null.
 */
using System;
using Domain.Agricultura;
using Infra.repositorios.repUtils;

namespace Domain.Estoques
{
  public class ItemDeEstoqueBO : BasicBO
  {
    private string nome;
    public string Nome { get => nome; set { if (nome == value) return; nome = value; OnPropertyChanged(PropertyNames.Nome); } }

    private string codigoNcm;
    public string CodigoNcm { get => codigoNcm; set { if (codigoNcm == value) return; codigoNcm = value; OnPropertyChanged(PropertyNames.CodigoNcm); } }

    private string codigoExcecaoIpi;
    public string CodigoExcecaoIpi { get => codigoExcecaoIpi; set { if (codigoExcecaoIpi == value) return; codigoExcecaoIpi = value; OnPropertyChanged(PropertyNames.CodigoExcecaoIpi); } }

    private string gtin;
    public string GTIN { get => gtin; set { if (gtin == value) return; gtin = value; OnPropertyChanged(PropertyNames.GTIN); } }

    private string cest;
    public string Cest { get => cest; set { if (cest == value) return; cest = value; OnPropertyChanged(PropertyNames.Cest); } }

    private string origemMercadoria;
    public string OrigemMercadoria { get => origemMercadoria; set { if (origemMercadoria == value) return; origemMercadoria = value; OnPropertyChanged(PropertyNames.OrigemMercadoria); } }

    private bool pesagemObrigatoria;
    public bool PesagemObrigatoria { get => pesagemObrigatoria; set { if (pesagemObrigatoria == value) return; pesagemObrigatoria = value; OnPropertyChanged(PropertyNames.PesagemObrigatoria); } }

    private DadosDeCombustivel infoCombustivel;
    /// <summary>
    /// DadosDeCombustivel has no equality of its own, so assigning an equal but separate object
    /// still raises the notification.
    /// </summary>
    public DadosDeCombustivel InfoCombustivel { get => infoCombustivel; set { if (infoCombustivel == value) return; infoCombustivel = value; OnPropertyChanged(PropertyNames.InfoCombustivel); } }

    private CulturaBO cultura;
    public CulturaBO Cultura { get => cultura; set { if (cultura == value) return; cultura = value; OnPropertyChanged(PropertyNames.Cultura); } }

    private GrupoDeEstoqueBO grupoDeEstoque;
    public GrupoDeEstoqueBO GrupoDeEstoque { get => grupoDeEstoque; set { if (grupoDeEstoque == value) return; grupoDeEstoque = value; OnPropertyChanged(PropertyNames.GrupoDeEstoque); } }

    private int idUnidade;
    /// <summary>
    /// Clearing the cached unidade keeps Unidade in step with IdUnidade; without this line a stale
    /// unit would be returned.
    /// </summary>
    public int IdUnidade { get => idUnidade; set { if (idUnidade == value) return; idUnidade = value; unidade = null; OnPropertyChanged(PropertyNames.IdUnidade); } }

    private int? idUnidadeTributavel;
    public int? IdUnidadeTributavel { get => idUnidadeTributavel; set { if (idUnidadeTributavel == value) return; idUnidadeTributavel = value; unidadeDeMedidaTributavel = null; OnPropertyChanged(PropertyNames.IdUnidadeTributavel); } }

    private UnidadeDeMedidaBO unidade;
    /// <summary>
    /// Reading this needs repositorio to be set, and with IdUnidade still 0 it looks up id 0 and
    /// throws if no such unit exists.
    /// </summary>
    public UnidadeDeMedidaBO Unidade => unidade ?? (unidade = consultaUnidade(idUnidade));

    private UnidadeDeMedidaBO unidadeDeMedidaTributavel;
    /// <summary>
    /// A null IdUnidadeTributavel returns null without a query; otherwise the unit is fetched and
    /// cached the same way as Unidade.
    /// </summary>
    public UnidadeDeMedidaBO UnidadeDeMedidaTributavel => idUnidadeTributavel == null ? null : unidadeDeMedidaTributavel ?? (unidadeDeMedidaTributavel = consultaUnidade(idUnidadeTributavel.Value));

    private UnidadeDeMedidaBO consultaUnidade(int id)
    {
      var unidadeDeMedida = repositorio.UnidadesDeMedida.ConsultaUnidade(id);
      if (unidadeDeMedida == null) throw new Exception($"Unidade de medida {id} não encontrada!");
      // The fetched unit gets this item's repository only when it has none, so a repository it
      // already carries is kept.
      unidadeDeMedida.Repositorio = unidadeDeMedida.Repositorio ?? repositorio;
      return unidadeDeMedida;
    }

    // Os dados do item que é combustível; null nos demais.
    public class DadosDeCombustivel
    {
      /// <summary>
      /// CodigoNuntec is nullable, so a fuel item can still lack this code.
      /// </summary>
      public int? CodigoNuntec { get; set; }
    }
  }
}
