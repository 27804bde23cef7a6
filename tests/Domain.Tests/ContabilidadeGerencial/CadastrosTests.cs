/*
 * Unit tests for three business objects that copy their values from DTOs: a business unit whose
 * parent unit is looked up through a mocked repository, a stock lot whose description includes its
 * expiry date, and an accounting export record.
 */
using System;
using System.ComponentModel;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using NSubstitute;
using Xunit;

namespace Domain.Tests.ContabilidadeGerencial
{
  public class CadastrosTests
  {
    [Fact]
    public void UnidadeMae_consulta_a_unidade_passa_o_repositorio_e_esquece_ao_mudar_o_id()
    {
      // NSubstitute hands back auto-created substitutes for interface-typed members, so the call
      // on UnidadesDeNegocio below can be configured without first setting that property.
      var repositorio = Substitute.For<IRepositorio>();
      var mae = new UnidadeDeNegocioBO { Nome = "Matriz" };
      repositorio.UnidadesDeNegocio.ConsultaUnidade(1).Returns(mae);
      var unidade = new UnidadeDeNegocioBO { Repositorio = repositorio };
      Assert.Null(unidade.UnidadeMae);

      unidade.Atualiza(new UnidadeDeNegocioDTO { Ativa = true, IdUnidadeMae = 1, Nome = "Filial", TimeStamp = new byte[] { 1 } });

      Assert.True(unidade.Ativa);
      Assert.Equal("Filial", unidade.Nome);
      Assert.Equal(new byte[] { 1 }, unidade.TimeStamp);
      Assert.Same(mae, unidade.UnidadeMae);
      Assert.Same(repositorio, mae.Repositorio);
      var outraMae = new UnidadeDeNegocioBO { Nome = "Matriz Norte" };
      repositorio.UnidadesDeNegocio.ConsultaUnidade(3).Returns(outraMae);
      UnidadeDeNegocioBO vista = null;
      // The handler reads UnidadeMae while the change event is being raised, so the assertion
      // shows that the new parent can already be resolved at that moment and no stale cached one
      // is returned.
      PropertyChangedEventHandler ouvinte = (s, e) => { if (e.PropertyName == "UnidadeMae") vista = unidade.UnidadeMae; };
      unidade.PropertyChanged += ouvinte;
      unidade.IdUnidadeMae = 3;
      // Unsubscribed before the next change because reading the parent for id 2 throws, and that
      // exception would otherwise surface inside the assignment below.
      unidade.PropertyChanged -= ouvinte;
      Assert.Same(outraMae, vista);
      unidade.IdUnidadeMae = 2;
      Assert.Equal("Unidade mãe 2 não encontrada!", Assert.Throws<Exception>(() => unidade.UnidadeMae).Message);
    }

    [Fact]
    public void LoteDeEstoque_copia_o_dto_e_descreve_o_lote_com_a_validade()
    {
      var lote = new LoteDeEstoqueBO();

      lote.Atualiza(new LoteDeEstoqueDTO { Numero = "L-15", IdItemDeEstoque = 4, DataDeValidade = new DateTime(2027, 2, 28) });

      Assert.Equal(4, lote.IdItemDeEstoque);
      // The expiry date is appended in dd/MM/yy form; once the date is cleared, only the lot
      // number remains.
      Assert.Equal("L-15 - Validade 28/02/27", lote.Descricao);
      lote.DataDeValidade = null;
      Assert.Equal("L-15", lote.Descricao);
    }

    [Fact]
    public void ExportacaoContabil_copia_o_dto()
    {
      var exportacao = new ExportacaoContabilBO();

      exportacao.Atualiza(new ExportacaoContabilDTO
      {
        IdEmpresa = 3, DataDeRealizacao = new DateTime(2026, 12, 1), DataInicial = new DateTime(2026, 11, 1),
        DataFinal = new DateTime(2026, 11, 30), SistemaDeContabilidade = "Domínio", NumeroDeLancamentos = 12, ValorTotal = 1500.5M
      });

      // Boxed values are compared pairwise, so a single assertion checks that every DTO field
      // reached the business object.
      Assert.Equal(new object[] { 3, new DateTime(2026, 12, 1), new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), "Domínio", 12, 1500.5M },
        new object[] { exportacao.IdEmpresa, exportacao.DataDeRealizacao, exportacao.DataInicial, exportacao.DataFinal, exportacao.SistemaDeContabilidade, exportacao.NumeroDeLancamentos, exportacao.ValorTotal });
    }
  }
}
