/*
 * Tests the allocation services that split a source amount across destinations and return
 * accounting entries. Each test mocks IRepositorio, registers cost centres, crops or agricultural
 * years on it, builds a DTO, runs the service and inspects the resulting partidas. The first
 * partida holds the origin and the rest hold the destinations, and the rounding of each share is
 * checked against the total. Negative origin amounts switch the sides, so the origin is debited
 * and the destinations are credited. The error tests cover a missing year, crop, cost centre or
 * total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using Domain.PlanejamentoAgricola;
using NSubstitute;
using Xunit;

namespace Domain.Tests.ContabilidadeGerencial
{
  public class RateioTests
  {
    /// <summary>
    /// xUnit builds a new test class instance for each test, so every test starts with a fresh
    /// substitute and carries no configuration from other tests.
    /// </summary>
    private readonly IRepositorio repositorio = Substitute.For<IRepositorio>();

    /// <summary>
    /// Creates a cost centre and makes CentrosDeCustos.Consulta return it for its id, so a service
    /// that looks a centre up by id finds this one.
    /// </summary>
    private CentroDeCustoBO centro(int id, int? unidade = null, decimal? capacidade = null, decimal? producao = null)
    {
      var centro = new CentroDeCustoBO { Id = id, IdUnidade = unidade, Capacidade = capacidade, QuantidadeProduzida = producao };
      repositorio.CentrosDeCustos.Consulta(id).Returns(centro);
      return centro;
    }

    /// <summary>
    /// Sums one side of an entry, treating a missing value as zero; used to prove that an entry
    /// balances.
    /// </summary>
    private static decimal debitos(LancamentoContabilBO l) => l.Partidas.Sum(p => p.ValorDebito ?? 0M);
    private static decimal creditos(LancamentoContabilBO l) => l.Partidas.Sum(p => p.ValorCredito ?? 0M);

    [Fact]
    public void ExecutaRateio_divide_por_percentagem_entre_centros_e_contratos_salva_e_submete()
    {
      // The year is looked up by the reference date, and the assertions expect its Id 7 to be
      // copied into both the DTO and the entry.
      repositorio.AnosAgricolas.ConsultaAno(new DateTime(2026, 5, 10)).Returns(new AnoAgricolaBO { Id = 7 });
      // Three destinations of 100/3 percent each. TipoDeDestino 1 names a cost centre and 2 a
      // service contract, as the assertions on IdCentroDeCustos and TipoDeVinculo show.
      var rateio = new RateioDTO
      {
        DataDeReferencia = new DateTime(2026, 5, 10),
        IdEmpresa = 3,
        IdCentroDeCustos = 10,
        IdUnidadeDeNegocio = 2,
        Origens = { new RateioDTO.Origem { ValorARatear = 100M, IdContaContabil = 500 } },
        Destinos =
        {
          new RateioDTO.Destino { TipoDeDestino = 1, IdDestino = 11, Percentagem = 100M / 3 },
          new RateioDTO.Destino { TipoDeDestino = 1, IdDestino = 12, Percentagem = 100M / 3 },
          new RateioDTO.Destino { TipoDeDestino = 2, IdDestino = 90, Percentagem = 100M / 3 }
        }
      };

      var lancamentos = new RateioService().ExecutaRateio(repositorio, rateio);

      var lancamento = Assert.Single(lancamentos);
      Assert.Equal(7, rateio.IdAnoAgricola);
      Assert.Equal(7, lancamento.IdAnoAgricola);
      Assert.Equal("Rateio", lancamento.Origem);
      Assert.Equal(100M, lancamento.Partidas[0].ValorCredito);
      Assert.Equal(10, lancamento.Partidas[0].IdCentroDeCustos);
      var destinos = lancamento.Partidas.Skip(1).ToList();
      // Splitting 100 in thirds gives 33.333… each, and rounding to cents sums to 99.99. One share
      // therefore receives the extra cent so the total reaches 100; sorting keeps the check
      // independent of which destination gets it.
      Assert.Equal(new[] { 33.34M, 33.33M, 33.33M }, destinos.Select(p => p.ValorDebito.Value).OrderByDescending(v => v));
      Assert.Equal(100M, debitos(lancamento));
      // The contract destination has no cost centre; it is linked through IdVinculo instead.
      Assert.Equal(new int?[] { 11, 12, null }, destinos.Select(p => p.IdCentroDeCustos));
      Assert.Equal("Contrato de serviços", destinos[2].TipoDeVinculo);
      Assert.Equal(90, destinos[2].IdVinculo);
      lancamento.Valida();
      // The returned list itself is what gets saved, followed by exactly one commit.
      repositorio.LancamentosContabeis.Received(1).Salva(lancamentos);
      repositorio.Received(1).SubmitChanges();
    }

    [Fact]
    public void ExecutaRateio_recusa_data_sem_ano_agricola()
    {
      // Every date maps to no year, so the service must stop before anything is committed.
      repositorio.AnosAgricolas.ConsultaAno(Arg.Any<DateTime>()).Returns((AnoAgricolaBO)null);

      var erro = Assert.Throws<Exception>(() => new RateioService().ExecutaRateio(repositorio, new RateioDTO()));

      Assert.Equal("Ano não cadastrado!", erro.Message);
      repositorio.DidNotReceive().SubmitChanges();
    }

    [Fact]
    public void RateioAgricola_divide_pela_area_das_lavouras_e_credita_o_valor_negativo()
    {
      // Origin centre 10 belongs to unit 1. The crops point at centres 21 and 22, whose units 4
      // and 5 end up on the destination partidas.
      centro(10, unidade: 1);
      centro(21, unidade: 4);
      centro(22, unidade: 5);
      repositorio.Lavouras.Consulta(1).Returns(new LavouraBO { Area = 10M, IdCentroDeCusto = 21 });
      repositorio.Lavouras.Consulta(2).Returns(new LavouraBO { Area = 20M, IdCentroDeCusto = 22 });
      // Crop areas 10 and 20 give shares of 1/3 and 2/3, so 100 becomes 33.33 and 66.67. The -30
      // origin becomes a debit of 30 on the origin and credits of 10 and 20.
      var dto = new RateioAgricolaDTO
      {
        IdsLavouras = new List<int> { 1, 2 },
        DataReferencia = new DateTime(2026, 3, 1),
        IdAnoAgricola = 7,
        Origens =
        {
          new RateioAgricolaDTO.Origem { ValorARatear = 100M, IdEmpresa = 3, IdCentroDeCusto = 10, IdConta = 500 },
          new RateioAgricolaDTO.Origem { ValorARatear = -30M, IdEmpresa = 3, IdCentroDeCusto = 10, IdConta = 501 }
        }
      };

      var lancamentos = new RateioAgricolaService(repositorio).Executa(dto);

      // One entry per origin line, in the order of Origens.
      Assert.Equal(2, lancamentos.Count);
      var positivo = lancamentos[0];
      Assert.Equal("RateioPorCapacidade", positivo.Origem);
      Assert.Equal(1, positivo.Partidas[0].IdUnidadeDeNegocios);
      Assert.Equal(new[] { 33.33M, 66.67M }, positivo.Partidas.Skip(1).Select(p => p.ValorDebito.Value));
      Assert.Equal(new int?[] { 4, 5 }, positivo.Partidas.Skip(1).Select(p => p.IdUnidadeDeNegocios));
      Assert.Equal(100M, creditos(positivo));
      var negativo = lancamentos[1];
      Assert.Equal(30M, negativo.Partidas[0].ValorDebito);
      Assert.Equal(new[] { 10M, 20M }, negativo.Partidas.Skip(1).Select(p => p.ValorCredito.Value));
    }

    [Fact]
    public void RateioAgricola_recusa_lavoura_desconhecida()
    {
      // No crop is configured for id 8, and the expected message names that id.
      var dto = new RateioAgricolaDTO { IdsLavouras = new List<int> { 8 } };

      var erro = Assert.Throws<Exception>(() => new RateioAgricolaService(repositorio).Executa(dto));

      Assert.Equal("Lavoura 8 não encontrada!", erro.Message);
    }

    /// <summary>
    /// Two lots share local 1 and centre 31, while local 2 has centre 32 and no lot; the two lots
    /// split their local's half between them.
    /// </summary>
    private RateioPecuarioDTO rateioPecuario(string metodo) => new RateioPecuarioDTO
    {
      Metodo = metodo,
      DataReferencia = new DateTime(2026, 4, 1),
      Origens = { new RateioPecuarioDTO.OrigemDTO { IdEmpresa = 3, ValorARatear = 100M, IdCentroDeCusto = 10, IdConta = 500 } },
      Destinos =
      {
        new RateioPecuarioDTO.DestinoDTO { IdCentroDeCusto = 31, IdLocal = 1, IdLote = 71, Percentagem = 25M },
        new RateioPecuarioDTO.DestinoDTO { IdCentroDeCusto = 31, IdLocal = 1, IdLote = 72, Percentagem = 25M },
        new RateioPecuarioDTO.DestinoDTO { IdCentroDeCusto = 32, IdLocal = 2, Percentagem = 50M }
      }
    };

    /// <summary>
    /// Both destination centres belong to unit 1. Lista returns them whatever ids are asked for, so
    /// a test can later replace this list to simulate missing centres.
    /// </summary>
    private void centrosPecuarios(decimal? capacidade31, decimal? capacidade32, decimal? producao31 = null, decimal? producao32 = null)
    {
      centro(10);
      var destinos = new List<CentroDeCustoBO> { centro(31, 1, capacidade31, producao31), centro(32, 1, capacidade32, producao32) };
      repositorio.CentrosDeCustos.Lista(Arg.Any<IEnumerable<int>>()).Returns(destinos);
    }

    [Theory]
    [InlineData("Capacidade")]
    [InlineData("Produção")]
    [InlineData("Percentagem")]
    public void RateioPecuario_divide_a_parte_de_um_local_entre_os_seus_lotes(string metodo)
    {
      // Equal capacities and equal production make the three methods agree: each centre takes 50,
      // and centre 31's 50 is divided between lots 71 and 72 as 25 and 25.
      centrosPecuarios(50M, 50M, 1M, 1M);
      var novoAno = new AnoAgricolaBO();
      repositorio.AnosAgricolas.ConsultaOuCriaAno(new DateTime(2026, 4, 1)).Returns(novoAno);
      // Simulates the save assigning an id. The assertions then prove that, with no year in the
      // DTO, the year's Id is read after SalvaAno.
      repositorio.AnosAgricolas.When(a => a.SalvaAno(novoAno)).Do(_ => novoAno.Id = 9);
      var dto = rateioPecuario(metodo);

      var lancamento = Assert.Single(new RateioPecuarioService(repositorio).Executa(dto));

      Assert.Equal(9, dto.IdAnoAgricola);
      Assert.Equal(9, lancamento.IdAnoAgricola);
      repositorio.Received(1).SubmitChanges();
      // Creating the year is expected to produce a single commit and a single cache clear.
      repositorio.AnosAgricolas.Received(1).LimpaCache();
      var destinos = lancamento.Partidas.Skip(1).ToList();
      Assert.Equal(new[] { 25M, 25M, 50M }, destinos.Select(p => p.ValorDebito.Value));
      Assert.Equal(new int?[] { 71, 72, null }, destinos.Select(p => p.IdVinculo));
      Assert.Equal("Lote de animais", destinos[0].TipoDeVinculo);
      // Lot destinations carry the lot as their link, and the destination without a lot has no
      // link type at all.
      Assert.Null(destinos[2].TipoDeVinculo);
    }

    [Fact]
    public void RateioPecuario_usa_o_ano_informado_e_recusa_o_que_nao_sabe_calcular()
    {
      // With null capacities the total cannot be computed. IdAnoAgricola 4 is set, so the year is
      // never looked up or created, which the last assertion confirms.
      centrosPecuarios(null, null);
      var dto = rateioPecuario("Capacidade");
      dto.IdAnoAgricola = 4;
      var servico = new RateioPecuarioService(repositorio);

      Assert.Equal("Não foi possível calcular a capacidade total!", Assert.Throws<Exception>(() => servico.Executa(dto)).Message);
      dto.Metodo = "Produção";
      Assert.Equal("Não foi possível calcular a produção total!", Assert.Throws<Exception>(() => servico.Executa(dto)).Message);
      // Only centre 31 comes back while the destinations also use 32, so the missing-centre check
      // fires.
      repositorio.CentrosDeCustos.Lista(Arg.Any<IEnumerable<int>>()).Returns(new List<CentroDeCustoBO> { new CentroDeCustoBO { Id = 31 } });
      Assert.Equal("Um ou mais centros de custos de destino não foram encontrados!", Assert.Throws<Exception>(() => servico.Executa(dto)).Message);

      centrosPecuarios(1M, 1M);
      // The destinations are valid again, but origin centre 10 is no longer found, and its id
      // appears in the message.
      repositorio.CentrosDeCustos.Consulta(10).Returns((CentroDeCustoBO)null);
      dto.Metodo = "Percentagem";
      Assert.Equal("Centro de custos 10 não encontrado!", Assert.Throws<Exception>(() => servico.Executa(dto)).Message);
      repositorio.AnosAgricolas.DidNotReceive().ConsultaOuCriaAno(Arg.Any<DateTime>());
    }

    /// <summary>
    /// Capacities 100 and 300, or production 1 and 3, both give shares of 25% and 75%.
    /// </summary>
    [Theory]
    [InlineData("Capacidade", 100, 300, 0, 0)]
    [InlineData("Produção", 0, 0, 1, 3)]
    public void RateioPorCentroDeCusto_divide_pela_capacidade_ou_pela_producao(string metodo, int capacidade1, int capacidade2, int producao1, int producao2)
    {
      centro(10, unidade: 1);
      repositorio.CentrosDeCustos.Lista(Arg.Any<IEnumerable<int>>()).Returns(new List<CentroDeCustoBO>
      {
        new CentroDeCustoBO { Id = 41, IdUnidade = 6, Capacidade = capacidade1, QuantidadeProduzida = producao1 },
        new CentroDeCustoBO { Id = 42, IdUnidade = 7, Capacidade = capacidade2, QuantidadeProduzida = producao2 }
      });
      // The origin value is negative, so 100 is debited on the origin and 25 and 75 are credited
      // to the destinations.
      var dto = new RateioPorCentroDeCustoDTO
      {
        Metodo = metodo,
        IdAnoAgricola = 5,
        IdsCentrosDeCustosDeDestino = { 41, 42 },
        Origens = { new RateioPorCentroDeCustoDTO.Origem { IdEmpresa = 3, ValorARatear = -100M, IdCentroDeCusto = 10, IdConta = 500 } }
      };

      var lancamento = Assert.Single(new RateioPorCentroDeCustoService(repositorio).Executa(dto));

      Assert.Equal(100M, lancamento.Partidas[0].ValorDebito);
      Assert.Equal(new[] { 25M, 75M }, lancamento.Partidas.Skip(1).Select(p => p.ValorCredito.Value));
      Assert.Equal(new int?[] { 41, 42 }, lancamento.Partidas.Skip(1).Select(p => p.IdCentroDeCustos));
      Assert.Equal(new int?[] { 6, 7 }, lancamento.Partidas.Skip(1).Select(p => p.IdUnidadeDeNegocios));
      // The entry keeps the repository it was built with.
      Assert.Same(repositorio, lancamento.Repositorio);
    }

    [Fact]
    public void RateioPorCentroDeCusto_por_percentagem_ignora_os_centros_sem_percentagem_e_ajusta_o_arredondamento()
    {
      centro(10, unidade: 1);
      repositorio.CentrosDeCustos.Lista(Arg.Any<IEnumerable<int>>()).Returns(new List<CentroDeCustoBO>
      {
        new CentroDeCustoBO { Id = 41 }, new CentroDeCustoBO { Id = 42 }, new CentroDeCustoBO { Id = 43 }, new CentroDeCustoBO { Id = 44 }
      });
      // The returned year already has Id 6, and the test checks that SalvaAno is never called for
      // it.
      repositorio.AnosAgricolas.ConsultaOuCriaAno(Arg.Any<DateTime>()).Returns(new AnoAgricolaBO { Id = 6 });
      // Centre 44 has 0% and gets no partida. The three thirds of 100 are rounded to cents, yet
      // both sides still total exactly 100.
      var dto = new RateioPorCentroDeCustoDTO
      {
        Metodo = "Percentagem",
        IdsCentrosDeCustosDeDestino = { 41, 42, 43, 44 },
        Percentagens = { [41] = 100M / 3, [42] = 100M / 3, [43] = 100M / 3, [44] = 0M },
        Origens = { new RateioPorCentroDeCustoDTO.Origem { IdEmpresa = 3, ValorARatear = 100M, IdCentroDeCusto = 10, IdConta = 500 } }
      };

      var lancamento = Assert.Single(new RateioPorCentroDeCustoService(repositorio).Executa(dto));

      Assert.Equal(6, dto.IdAnoAgricola);
      repositorio.AnosAgricolas.DidNotReceive().SalvaAno(Arg.Any<AnoAgricolaBO>());
      Assert.Equal(new int?[] { 41, 42, 43 }, lancamento.Partidas.Skip(1).Select(p => p.IdCentroDeCustos));
      Assert.Equal(100M, debitos(lancamento));
      Assert.Equal(100M, creditos(lancamento));
    }

    [Fact]
    public void RateioPorCentroDeCusto_recusa_destinos_e_totais_que_nao_existem()
    {
      var servico = new RateioPorCentroDeCustoService(repositorio);
      var dto = new RateioPorCentroDeCustoDTO { Metodo = "Capacidade", IdsCentrosDeCustosDeDestino = { 41, 42 } };
      // Two ids are requested but only one centre is returned, so the missing-centre error is
      // raised before any total is computed.
      repositorio.CentrosDeCustos.Lista(Arg.Any<IEnumerable<int>>()).Returns(new List<CentroDeCustoBO> { new CentroDeCustoBO { Id = 41 } });
      Assert.Equal("Um ou mais centros de custos de destino não foram encontrados!", Assert.Throws<Exception>(() => servico.Executa(dto)).Message);

      // Both centres are found but neither has capacity or production set, so each method fails to
      // compute its total.
      repositorio.CentrosDeCustos.Lista(Arg.Any<IEnumerable<int>>()).Returns(new List<CentroDeCustoBO> { new CentroDeCustoBO { Id = 41 }, new CentroDeCustoBO { Id = 42 } });
      Assert.Equal("Não foi possível calcular a capacidade total!", Assert.Throws<Exception>(() => servico.Executa(dto)).Message);
      dto.Metodo = "Produção";
      Assert.Equal("Não foi possível calcular a produção total!", Assert.Throws<Exception>(() => servico.Executa(dto)).Message);
    }

    [Fact]
    public void Valida_recusa_lancamento_sem_partidas_desbalanceado_ou_sem_conta()
    {
      // Each step builds on the previous state: first an empty entry, then 10 debited against 9.99
      // credited, then a zero partida without an account.
      var lancamento = new LancamentoContabilBO();
      Assert.Equal("Lançamento contábil sem partidas!", Assert.Throws<Exception>(() => lancamento.Valida()).Message);

      lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 1, ValorDebito = 10M });
      lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 2, ValorCredito = 9.99M });
      Assert.StartsWith("Lançamento contábil desbalanceado!", Assert.Throws<Exception>(() => lancamento.Valida()).Message);

      // AjustaCreditos(10M) brings the credits to 10, so the entry balances and Valida passes.
      lancamento.AjustaCreditos(10M);
      lancamento.Valida();
      lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { ValorDebito = 0M });
      Assert.Equal("Lançamento contábil com partida sem conta contábil!", Assert.Throws<Exception>(() => lancamento.Valida()).Message);
      // Removing zero-valued partidas drops the one without an account, so the entry is valid
      // again.
      lancamento.RemovePartidasZeradas();
      lancamento.Valida();
    }
  }
}
