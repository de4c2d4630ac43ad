EXE = src/WallPaper_Changer/bin/Debug/WallPaper_Changer.exe
TESTS = tests/WallPaper_Changer.Tests/bin/Debug/WallPaper_Changer.Tests.dll
# nunit-console's own .config keeps an exception on another thread from ending the run; its copy
# beside the tests has none, so such an exception fails the tests as it ends the program.
NUNIT = tests/WallPaper_Changer.Tests/bin/Debug/nunit-console.exe
export LD_LIBRARY_PATH := $(CURDIR)/stubs

all: stubs/libuser32.so
	xbuild /nologo /verbosity:minimal src/WallPaper_Changer/WallPaper_Changer.csproj

stubs/libuser32.so: stubs/user32.c
	cc -shared -fPIC -o $@ $<

test: all
	xbuild /nologo /verbosity:minimal tests/WallPaper_Changer.Tests/WallPaper_Changer.Tests.csproj
	cp /usr/lib/nunit/nunit-console.exe $(NUNIT)
	xvfb-run -a mono $(NUNIT) -nologo -noresult $(TESTS)

run: all
	mono $(EXE)

.PHONY: all test run
