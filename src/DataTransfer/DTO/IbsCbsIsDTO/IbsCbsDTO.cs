/*
 * Plain data holder for the IBS and CBS groups of one fiscal document item. Nested classes hold
 * the general-regime amounts per tax (UF IBS, municipal IBS and CBS), presumed credit, monophasic
 * taxation in four variants, credit transfer and the ZFM presumed credit. No member computes
 * anything. Every amount is a nullable decimal, so an absent value stays null instead of becoming
 * zero.
 */
namespace DataTransfer.DTO.IbsCbsIsDTO
{
  // Os grupos do IBS e da CBS de um item de documento fiscal (reforma tributária), como chegam do integrador.
  public class IbsCbsDTO
  {
    public int Id { get; set; }
    /// <summary>
    /// Origem is a free string and IdOrigem a plain int that defaults to 0; nothing here checks
    /// that they match each other.
    /// </summary>
    public string Origem { get; set; }
    public int IdOrigem { get; set; }
    /// <summary>
    /// SituacaoTributaria and ClasseTributaria carry only an Id through Cadastro, so any other data
    /// about them has to be looked up elsewhere.
    /// </summary>
    public Cadastro SituacaoTributaria { get; set; }
    public Cadastro ClasseTributaria { get; set; }
    /// <summary>
    /// Each group below is a separate reference and stays null when the sender omits it, so readers
    /// must test each one before using it.
    /// </summary>
    public RegimeGeral IbsCbsRegimeGeral { get; set; }
    public CreditoPresumido CreditoPresumidoOperacao { get; set; }
    public Monofasia IbsCbsMonofasico { get; set; }
    public Transferencia TransferenciaDeCredito { get; set; }
    public CreditoPresumidoZfm CreditoPresumidoIbsZfm { get; set; }

    public class Cadastro
    {
      public int Id { get; set; }
    }

    public class RegimeGeral
    {
      public decimal? ValorBcIbsCbs { get; set; }
      /// <summary>
      /// IbsDaUF, IbsDoMunicipio and Cbs reuse the same Tributo shape, so deferral, refund and rate
      /// reduction are kept separately for each tax.
      /// </summary>
      public Tributo IbsDaUF { get; set; }
      public Tributo IbsDoMunicipio { get; set; }
      /// <summary>
      /// ValorIbs sits apart from the two IBS Tributo entries, and this class does not derive it
      /// from their ValorTributo values.
      /// </summary>
      public decimal? ValorIbs { get; set; }
      public Tributo Cbs { get; set; }
      public Regular TributacaoRegular { get; set; }
    }

    // IBS da UF, IBS do município ou CBS.
    public class Tributo
    {
      public decimal? Aliquota { get; set; }
      public Diferimento Diferido { get; set; }
      public decimal? ValorDevolucaoTributo { get; set; }
      public Reducao ReducaoDeAliquota { get; set; }
      public decimal? ValorTributo { get; set; }
    }

    public class Diferimento
    {
      public decimal? PercDiferimento { get; set; }
      public decimal? ValorDiferimento { get; set; }
    }

    public class Reducao
    {
      public decimal? PercReducaoAliquota { get; set; }
      public decimal? AliquotaEfetiva { get; set; }
    }

    public class Regular
    {
      /// <summary>
      /// These nullable ids are independent of the Cadastro pair on the outer class, and the two
      /// are not kept in step.
      /// </summary>
      public int? IdSituacaoTributaria { get; set; }
      public int? IdClasseTributaria { get; set; }
      public decimal? AliquotaIbsUf { get; set; }
      public decimal? ValorIbsUf { get; set; }
      public decimal? AliquotaIbsMunicipio { get; set; }
      public decimal? ValorIbsMunicipio { get; set; }
      public decimal? AliquotaCbs { get; set; }
      public decimal? ValorCbs { get; set; }
    }

    public class CreditoPresumido
    {
      public string Codigo { get; set; }
      public decimal? ValorBaseDeCalculo { get; set; }
      public Credito CreditoPresumidoIbs { get; set; }
      public Credito CreditoPresumidoCbs { get; set; }
    }

    public class Credito
    {
      public decimal? PercentagemCredito { get; set; }
      public decimal? ValorCredito { get; set; }
      public decimal? ValorCreditoCondicaoSuspensiva { get; set; }
    }

    public class Monofasia
    {
      public TributacaoMonofasica IbsCbsMonofasicoPadrao { get; set; }
      public TributacaoMonofasica IbsCbsMonofasicoSujeitoARetencao { get; set; }
      public TributacaoMonofasica IbsCbsMonofasicoRetidoAnteriormente { get; set; }
      // No diferimento, AliquotaIbs e AliquotaCbs trazem os percentuais diferidos.
      public TributacaoMonofasica IbsCbsMonofasicoDiferido { get; set; }
      /// <summary>
      /// The totals are stored as received and are not summed from the four TributacaoMonofasica
      /// groups.
      /// </summary>
      public decimal? TotalIbsMonofasico { get; set; }
      public decimal? TotalCbsMonofasico { get; set; }
    }

    public class TributacaoMonofasica
    {
      public decimal? QuantidadeTributada { get; set; }
      public decimal? AliquotaIbs { get; set; }
      public decimal? ValorIbs { get; set; }
      public decimal? AliquotaCbs { get; set; }
      public decimal? ValorCbs { get; set; }
    }

    public class Transferencia
    {
      public decimal? ValorIbs { get; set; }
      public decimal? ValorCbs { get; set; }
    }

    public class CreditoPresumidoZfm
    {
      /// <summary>
      /// CompetenciaApuracao and Tipo are free strings with no format enforced here.
      /// </summary>
      public string CompetenciaApuracao { get; set; }
      public string Tipo { get; set; }
      public decimal? Valor { get; set; }
    }
  }
}
