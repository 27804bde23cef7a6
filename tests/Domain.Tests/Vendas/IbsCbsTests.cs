/*
 * Tests IbsCbsBO, which flattens the nested IbsCbsDTO groups into flat nullable properties: regime
 * geral, crédito presumido, monofasia, transferência, the ZFM credit and tributação regular.
 * IbsCbsBO resolves its tax situation and class cadastros, plain and regular, through the
 * repository. Through OrigemChanged it also follows an owner object's id and repository. Atualiza
 * overwrites every field, so groups left out of the DTO go back to null. Each lookup of an unknown
 * id throws its own pinned message.
 */
using System;
using DataTransfer.DTO.IbsCbsIsDTO;
using Domain.interfaces;
using Domain.Vendas;
using NSubstitute;
using Xunit;

namespace Domain.Tests.Vendas
{
  public class IbsCbsTests
  {
    /// <summary>
    /// Each field gets the rate plus a distinct offset from 1 to 6, so tributo(10) yields 10
    /// through 16. The assertions can then show exactly which DTO field lands in which property,
    /// and any swapped mapping fails.
    /// </summary>
    private static IbsCbsDTO.Tributo tributo(decimal aliquota) => new IbsCbsDTO.Tributo
    {
      Aliquota = aliquota,
      Diferido = new IbsCbsDTO.Diferimento { PercDiferimento = aliquota + 1, ValorDiferimento = aliquota + 2 },
      ValorDevolucaoTributo = aliquota + 3,
      ReducaoDeAliquota = new IbsCbsDTO.Reducao { PercReducaoAliquota = aliquota + 4, AliquotaEfetiva = aliquota + 5 },
      ValorTributo = aliquota + 6
    };

    /// <summary>
    /// Same offset scheme: monofasia(100) gives quantity 100, IBS rate 101, IBS value 102, CBS rate
    /// 103 and CBS value 104.
    /// </summary>
    private static IbsCbsDTO.TributacaoMonofasica monofasia(decimal quantidade) =>
      new IbsCbsDTO.TributacaoMonofasica { QuantidadeTributada = quantidade, AliquotaIbs = quantidade + 1, ValorIbs = quantidade + 2, AliquotaCbs = quantidade + 3, ValorCbs = quantidade + 4 };

    [Fact]
    public void Atualiza_copia_todos_os_grupos_do_dto()
    {
      var ibsCbs = new IbsCbsBO();

      ibsCbs.Atualiza(new IbsCbsDTO
      {
        Id = 9, Origem = "NFe", IdOrigem = 44,
        SituacaoTributaria = new IbsCbsDTO.Cadastro { Id = 200 },
        ClasseTributaria = new IbsCbsDTO.Cadastro { Id = 200001 },
        IbsCbsRegimeGeral = new IbsCbsDTO.RegimeGeral
        {
          ValorBcIbsCbs = 1000M, IbsDaUF = tributo(10), IbsDoMunicipio = tributo(20), ValorIbs = 30M, Cbs = tributo(40),
          TributacaoRegular = new IbsCbsDTO.Regular { IdSituacaoTributaria = 1, IdClasseTributaria = 2, AliquotaIbsUf = 0.1M, ValorIbsUf = 1M, AliquotaIbsMunicipio = 0.2M, ValorIbsMunicipio = 2M, AliquotaCbs = 0.9M, ValorCbs = 9M }
        },
        CreditoPresumidoOperacao = new IbsCbsDTO.CreditoPresumido
        {
          Codigo = "01", ValorBaseDeCalculo = 500M,
          CreditoPresumidoIbs = new IbsCbsDTO.Credito { PercentagemCredito = 1M, ValorCredito = 5M, ValorCreditoCondicaoSuspensiva = 6M },
          CreditoPresumidoCbs = new IbsCbsDTO.Credito { PercentagemCredito = 2M, ValorCredito = 10M, ValorCreditoCondicaoSuspensiva = 11M }
        },
        IbsCbsMonofasico = new IbsCbsDTO.Monofasia
        {
          IbsCbsMonofasicoPadrao = monofasia(100), IbsCbsMonofasicoSujeitoARetencao = monofasia(200), IbsCbsMonofasicoRetidoAnteriormente = monofasia(300),
          IbsCbsMonofasicoDiferido = monofasia(400), TotalIbsMonofasico = 7M, TotalCbsMonofasico = 8M
        },
        TransferenciaDeCredito = new IbsCbsDTO.Transferencia { ValorIbs = 3M, ValorCbs = 4M },
        CreditoPresumidoIbsZfm = new IbsCbsDTO.CreditoPresumidoZfm { CompetenciaApuracao = "2026-11", Tipo = "1", Valor = 12M }
      });

      // The ids of the nested situation and class cadastros become IdCstIBSCBS and
      // IdClassTribIBSCBS.
      Assert.Equal(new object[] { 9, "NFe", 44, 200, 200001 }, new object[] { ibsCbs.Id, ibsCbs.Origem, ibsCbs.IdOrigem, ibsCbs.IdCstIBSCBS, ibsCbs.IdClassTribIBSCBS });
      Assert.Equal(new decimal?[] { 1000M, 10M, 11M, 12M, 13M, 14M, 15M, 16M }, new[] { ibsCbs.ValorBcIbsCbs, ibsCbs.AliquotaIbsUf, ibsCbs.PercDiferimentoIbsUf, ibsCbs.ValorDiferimentoIbsUf, ibsCbs.ValorDevolucaoTributoIbsUf, ibsCbs.PercReducaoAliquotaIbsUf, ibsCbs.AliquotaEfetivaIbsUf, ibsCbs.ValorIbsUf });
      // The municipal row ends with 30, which is the regime geral's own ValorIbs and not a value
      // from the municipal tributo.
      Assert.Equal(new decimal?[] { 20M, 21M, 22M, 23M, 24M, 25M, 26M, 30M }, new[] { ibsCbs.AliquotaIbsMunicipio, ibsCbs.PercDiferimentoIbsMunicipio, ibsCbs.ValorDiferimentoIbsMunicipio, ibsCbs.ValorDevolucaoTributoIbsMunicipio, ibsCbs.PercReducaoAliquotaIbsMunicipio, ibsCbs.AliquotaEfetivaIbsMunicipio, ibsCbs.ValorIbsMunicipio, ibsCbs.ValorIbs });
      Assert.Equal(new decimal?[] { 40M, 41M, 42M, 43M, 44M, 45M, 46M }, new[] { ibsCbs.AliquotaCbs, ibsCbs.PercDiferimentoCbs, ibsCbs.ValorDiferimentoCbs, ibsCbs.ValorDevolucaoTributoCbs, ibsCbs.PercReducaoAliquotaCbs, ibsCbs.AliquotaEfetivaCbs, ibsCbs.ValorCbs });
      Assert.Equal("01", ibsCbs.CodigoCredPresOper);
      Assert.Equal(new decimal?[] { 500M, 1M, 5M, 6M, 2M, 10M, 11M }, new[] { ibsCbs.ValorBcCredPresOper, ibsCbs.PercCredPresIbs, ibsCbs.ValorCredPresIbs, ibsCbs.ValorCredPresCondSusIbs, ibsCbs.PercCredPresCbs, ibsCbs.ValorCredPresCbs, ibsCbs.ValorCredPresCondSusCbs });
      // Expected values follow the order of the properties listed, so 103 (CBS rate) comes before
      // 102 (IBS value).
      Assert.Equal(new decimal?[] { 100M, 101M, 103M, 102M, 104M }, new[] { ibsCbs.QBcMonofasia, ibsCbs.AliquotaAdRemIbs, ibsCbs.AliquotaAdRemCbs, ibsCbs.ValorIbsMonofasico, ibsCbs.ValorCbsMonofasica });
      Assert.Equal(new decimal?[] { 200M, 201M, 202M, 203M, 204M }, new[] { ibsCbs.QBcMonofasiaRetencao, ibsCbs.AliquotaAdRemIbsRetencao, ibsCbs.ValorIbsMonofasicoRetencao, ibsCbs.AliquotaAdRemCbsRetencao, ibsCbs.ValorCbsMonofasicaRetencao });
      Assert.Equal(new decimal?[] { 300M, 301M, 302M, 303M, 304M }, new[] { ibsCbs.QBcMonofasiaRetida, ibsCbs.AliquotaAdRemIbsRetida, ibsCbs.ValorIbsMonofasicoRetido, ibsCbs.AliquotaAdRemCbsRetida, ibsCbs.ValorCbsMonofasicaRetida });
      // The deferred group maps its IBS and CBS rates to deferral percentages (401, 403); its
      // quantity 400 has no target property.
      Assert.Equal(new decimal?[] { 401M, 402M, 403M, 404M, 7M, 8M }, new[] { ibsCbs.PercDiferimentoIbsMonofasia, ibsCbs.ValorIbsMonofasicoDiferido, ibsCbs.PercDiferimentoCbsMonofasia, ibsCbs.ValorCbsMonofasicaDiferida, ibsCbs.ValorTotalIbsMonofasicoItem, ibsCbs.ValorTotalCbsMonofasicaItem });
      Assert.Equal(new decimal?[] { 3M, 4M, 12M }, new[] { ibsCbs.ValorIbsTransferido, ibsCbs.ValorCbsTransferido, ibsCbs.ValorCredPresIbsZfm });
      Assert.Equal(new[] { "2026-11", "1" }, new[] { ibsCbs.CompetApurCredPresIbsZfm, ibsCbs.TipoCredPresIbsZfm });
      Assert.Equal(new object[] { 1, 2, 0.1M, 1M, 0.2M, 2M, 0.9M, 9M }, new object[] { ibsCbs.IdCstRegularIbsCbs, ibsCbs.IdClassTribRegularIbsCbs, ibsCbs.AliquotaRegularIbsUf, ibsCbs.ValorRegularIbsUf, ibsCbs.AliquotaRegularIbsMunicipio, ibsCbs.ValorRegularIbsMunicipio, ibsCbs.AliquotaRegularCbs, ibsCbs.ValorRegularCbs });

      // A second Atualiza with only part of the regime geral shows overwrite behaviour. The CBS
      // and crédito presumido fields return to null rather than keeping 40 and 5.
      ibsCbs.Atualiza(new IbsCbsDTO { IbsCbsRegimeGeral = new IbsCbsDTO.RegimeGeral { ValorBcIbsCbs = 800M, IbsDaUF = tributo(10) } });
      Assert.Equal(new decimal?[] { 800M, 10M, null, null, null }, new[] { ibsCbs.ValorBcIbsCbs, ibsCbs.AliquotaIbsUf, ibsCbs.AliquotaCbs, ibsCbs.ValorCbs, ibsCbs.ValorCredPresIbs });
    }

    [Fact]
    public void Consulta_a_situacao_e_a_classe_tributarias_e_as_regulares_e_recusa_as_que_nao_existem()
    {
      var repositorio = Substitute.For<IRepositorio>();
      var situacao = new SituacaoTributariaBO();
      var classe = new ClasseTributariaBO();
      repositorio.SituacoesTributarias.ConsultaSituacaoTributaria(200).Returns(situacao);
      repositorio.ClassesTributarias.ConsultaClasseTributaria(200001).Returns(classe);
      var ibsCbs = new IbsCbsBO { Repositorio = repositorio, IdCstIBSCBS = 200, IdClassTribIBSCBS = 200001 };
      // The regular ids start unset, so both regular properties return null without querying or
      // throwing.
      Assert.Null(ibsCbs.SituacaoTributariaRegular);
      Assert.Null(ibsCbs.ClasseTributariaRegular);

      Assert.Same(situacao, ibsCbs.SituacaoTributaria);
      Assert.Same(classe, ibsCbs.ClasseTributaria);
      // The situation returned by the lookup is handed the BO's repository.
      Assert.Same(repositorio, situacao.Repositorio);
      ibsCbs.IdCstRegularIbsCbs = 200;
      ibsCbs.IdClassTribRegularIbsCbs = 200001;
      // Regular and plain ids resolve through the same repository lookups, so id 200 yields the
      // very same object for both.
      Assert.Same(situacao, ibsCbs.SituacaoTributariaRegular);
      Assert.Same(classe, ibsCbs.ClasseTributariaRegular);

      // Id 1 is not configured on the substitute, so each of the four properties throws its own
      // distinct message.
      var desconhecidos = new IbsCbsBO { Repositorio = repositorio, IdCstIBSCBS = 1, IdClassTribIBSCBS = 1, IdCstRegularIbsCbs = 1, IdClassTribRegularIbsCbs = 1 };
      Assert.Equal("Situação tributária não encontrada.", Assert.Throws<Exception>(() => desconhecidos.SituacaoTributaria).Message);
      Assert.Equal("Classe tributária não encontrada.", Assert.Throws<Exception>(() => desconhecidos.ClasseTributaria).Message);
      Assert.Equal("Situação tributária regular não encontrada.", Assert.Throws<Exception>(() => desconhecidos.SituacaoTributariaRegular).Message);
      Assert.Equal("Classe tributária regular não encontrada.", Assert.Throws<Exception>(() => desconhecidos.ClasseTributariaRegular).Message);
    }

    [Fact]
    public void OrigemChanged_faz_o_imposto_seguir_o_id_e_o_repositorio_do_dono()
    {
      // The owner is a SituacaoTributariaBO whose Id and Repositorio setters raise
      // PropertyChanged. The handler has to be subscribed before those assignments, because
      // changes made earlier raise no event it can see.
      var dono = new SituacaoTributariaBO();
      var ibsCbs = new IbsCbsBO();
      dono.PropertyChanged += ibsCbs.OrigemChanged;
      var repositorio = Substitute.For<IRepositorio>();
      repositorio.SituacoesTributarias.ConsultaSituacaoTributaria(3).Returns(new SituacaoTributariaBO());

      dono.Id = 31;
      dono.Repositorio = repositorio;

      // IdOrigem has taken the owner's new Id.
      Assert.Equal(31, ibsCbs.IdOrigem);
      ibsCbs.IdCstIBSCBS = 3;
      // ibsCbs was never given a repository directly, so a successful lookup of id 3 shows the
      // owner's repository was passed on.
      Assert.NotNull(ibsCbs.SituacaoTributaria);
    }
  }
}
